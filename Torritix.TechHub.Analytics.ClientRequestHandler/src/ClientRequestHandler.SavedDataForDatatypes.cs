/*
 * Streams saved alert and analysis data to a client application through two async iterators.
 * Because they are iterators, none of their code runs until the caller starts enumerating. Each
 * method swaps in the token from LinkToken, waits for startup, validates the client, and only then
 * reads from DataManager. Results pass through ResultFilterAsync before being yielded. The alert
 * method walks a set of datatype selectors and tags each item with its datatype id.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using System.Linq;
using System.Runtime.CompilerServices;
using Torritix.TechHub.Metadata.Interfaces;
using StreamJsonRpc;

namespace Torritix.TechHub.Analytics;

public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>,
    IAppRegistration,
    IStreamingSupport,
    IDataStreaming,
    ISecureFileStoreClient
{
    /// <inheritdoc/>
    public async IAsyncEnumerable<(DatatypeId, (IAlertDatatypeItem, string))> GetSavedAlertDataWithIdsForDatatypesAsync(
        ClientAppId clientAppId,
        ISet<DatatypeItemSelector> datatypes,
        TimeRange range,
        [EnumeratorCancellation] CancellationToken ct = default(CancellationToken))
    {
        // Setup cancellation
        ct = LinkToken(ct).Token;
        // A token that is already cancelled throws here, before the startup wait begins.
        ct.ThrowIfCancellationRequested();

        // Wait for startup to complete
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Runs only after startup completes, and before any data is retrieved.
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // Return data
        await foreach (var datatypeItem in datatypes.AsAsyncEnumerable())
        {
            // Metadata is looked up separately for each selector, so alert types can be mixed
            // within one call.
            var datatypeMetadata = DatatypeMetadataVault.Alert.GetMetadata(datatypeItem.Datatype);
            // Picks the RetrieveSavedAlertDataWithIdsAsync overload below.
            var isRealTime = datatypeMetadata.AlertType == Metadata.Interfaces.AlertType.RealTime;

            // RealTime types pass the range bounds as two values, while other types pass the
            // TimeRange. Either way, only the second and third tuple fields go through
            // ResultFilterAsync.
            await foreach (var item in ResultFilterAsync(
                (isRealTime
                    ? DataManager.RetrieveSavedAlertDataWithIdsAsync(datatypeMetadata.DatatypeId, datatypeItem.ItemId, range.Start, range.End, ct)
                    : DataManager.RetrieveSavedAlertDataWithIdsAsync(datatypeMetadata.DatatypeId, datatypeItem.ItemId, range, ct))
                    .Select(x => (x.Item2, x.Item3))))
            {
                // The id comes from the metadata, not from the selector, and is paired with each
                // filtered item.
                yield return (datatypeMetadata.DatatypeId, item);
            }
        }
    }

    /// <inheritdoc/>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> GetSavedAnalysisDataWithIdsForDatatypeAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        [EnumeratorCancellation] CancellationToken ct = default(CancellationToken))
    {
        // Setup cancellation
        ct = LinkToken(ct).Token;
        // Cancellation is checked once up front, as in the alert method.
        ct.ThrowIfCancellationRequested();

        // Wait for startup to complete
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Validation comes after the startup wait, so no data is read before then.
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // Return data
        await foreach (var item in ResultFilterAsync(DataManager.RetrieveSavedAnalysisDataWithIdsAsync(datatypeId, itemId, fromTime, toTime, ct).Select(x => x.Item2)))
        {
            // Only the second field of each retrieved tuple reaches the caller.
            yield return item;
        }
    }
}
