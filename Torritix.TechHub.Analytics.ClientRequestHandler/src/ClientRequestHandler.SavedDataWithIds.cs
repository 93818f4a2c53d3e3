/*
 * Streams saved alert and analysis data to a client by forwarding each request to the data
 * manager. Each method first awaits a registration check, then gets a linked cancellation source
 * from the shared start-up step and passes its token to the data manager, yielding every item
 * unchanged. Because both are async iterators, none of this runs until the caller starts
 * enumerating.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Analytics.Common;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;

namespace Torritix.TechHub.Analytics;

public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IClientRequestHandler
{
    /// <inheritdoc />
    public async IAsyncEnumerable<(long, IAlertDatatypeItem, string)> RetrieveSavedAlertDataWithIdsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Awaited before the linked source is created, so the start-up step is reached only once
        // this check completes without throwing.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        // The using disposes the source when enumeration ends, faults or the caller stops early,
        // so it does not outlive the stream.
        using var linkedCancelSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

        // The linked token, rather than the caller's token alone, governs the data manager's
        // query.
        await foreach (var item in DataManager.RetrieveSavedAlertDataWithIdsAsync(datatypeId, itemId, range, linkedCancelSource.Token)
                           .ConfigureAwait(false))
        {
            // Items are yielded one at a time as the data manager produces them, with no buffering
            // or changes.
            yield return item;
        }
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<(DatatypeId, IAnalysisDatatypeItem)> RetrieveSavedAnalysisDataAsync(
        ClientAppId clientAppId, IEnumerable<long>? rowIds = null, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Same order as the alert method: the registration check comes before the start-up step.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        using var linkedCancelSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

        // A null rowIds is passed through as is, and the data manager decides how to treat it.
        await foreach (var item in DataManager.RetrieveSavedAnalysisDataAsync(rowIds, linkedCancelSource.Token)
                           .ConfigureAwait(false))
        {
            yield return item;
        }
    }
}
