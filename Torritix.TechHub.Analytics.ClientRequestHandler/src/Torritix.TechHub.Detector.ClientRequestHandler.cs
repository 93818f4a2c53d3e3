/*
 * Streams saved analysis items for a registered client in two forms: one yields each item paired
 * with a long value, the other yields bare items and also passes the client id to setup and
 * retrieval. Each method checks registration, gets a disposable cancellation source from the
 * base-class setup, then relays the data manager's stream one item at a time under that source's
 * token.
 */
using System.Runtime.CompilerServices;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

namespace Torritix.TechHub.Analytics;

public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>,
                                            IClientRequestHandler
{
    public async IAsyncEnumerable<(long, IAnalysisDatatypeItem)> GetSavedAnalysisDatatypeItemsWithIdsAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        TimeRange range,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Because this is an async iterator, the check runs when enumeration starts rather than
        // when the method is called. It uses the caller's token because the setup source does not
        // exist yet.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        // The source lives until the stream finishes or its enumerator is disposed, so an
        // enumeration that is abandoned early still releases it.
        using var cts = await PublicMethodCommonInitialCode(cancellationToken).ConfigureAwait(false);

        await foreach (var item in DataManager.RetrieveSavedAnalysisDataWithIdsAsync(datatypeId, itemId, range, cts.Token)
                                           .ConfigureAwait(false))
        {
            yield return item;
        }
    }


    public async IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(ClientAppId clientAppId,
                                                                                            DatatypeId datatypeId,
                                                                                            ItemId itemId,
                                                                                            TimeRange range,
                                                                                            [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        // Unlike the id-paired variant, this setup call also receives the client id.
        using var cts = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

        await foreach (var item in DataManager.RetrieveSavedAnalysisDataForClientAsync(clientAppId,
                                                                                       datatypeId,
                                                                                       itemId,
                                                                                       range,
                                                                                       cts.Token)
                                           .ConfigureAwait(false))
        {
            yield return item;
        }
    }
}
