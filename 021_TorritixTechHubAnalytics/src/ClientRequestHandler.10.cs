using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Analytics.Common;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Analytics.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;

namespace Torritix.TechHub.Analytics;

[DtpPlugin("{e42712de-b325-4513-961f-46d454d00e43}",
    "Analytics Client Request Handler Plugin",
    "Server-side client SDK for client registration, unregistration and other operations related to Analytics datatypes")]
[DtpPublisher]
[PluginRequires(Id = "{7655467a-8988-4e0b-879a-db79ca2d6c4a}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
[PluginRequires(Id = "{c7be32e6-670a-4e0d-8752-c895859bbe0b}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[PublishedInterface(typeof(IClientRequestHandler))]
[DependencyKnownTypes(
    typeof(IAnalysisManager), typeof(IAlertManager), typeof(IDataManager), typeof(ISecureFileStorePlugin)
)]
public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IClientRequestHandler
{
    /// <inheritdoc />
    public async IAsyncEnumerable<(long, IAlertDatatypeItem, string)> RetrieveSavedAlertDataWithIdsAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeRange range,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Runs on the first MoveNextAsync, not when the method is called, because the body of an
        // async iterator is deferred; an unregistered app sees the failure only when it starts
        // enumerating.
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        // The linked source is created only after validation succeeds, so an unregistered caller
        // never gets one; the using keeps it alive until enumeration ends or is abandoned, which
        // is why it lives inside the iterator.
        using var linkedCancelSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

        // Passing the linked token rather than the caller's means the data store stops reading
        // when either the caller cancels or the handler's own token fires.
        await foreach (var item in DataManager.RetrieveSavedAlertDataWithIdsAsync(datatypeId, itemId, range, linkedCancelSource.Token)
                           .ConfigureAwait(false))
        {
            // Items are forwarded one at a time without buffering, so results reach the caller as
            // the store produces them.
            yield return item;
        }
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<(DatatypeId, IAnalysisDatatypeItem)> RetrieveSavedAnalysisDataAsync(
        ClientAppId clientAppId, IEnumerable<long>? rowIds = null, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        using var linkedCancelSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);

        // A null rowIds is passed through unchanged; how the data store treats null or an empty
        // list is decided there.
        await foreach (var item in DataManager.RetrieveSavedAnalysisDataAsync(rowIds, linkedCancelSource.Token)
                           .ConfigureAwait(false))
        {
            yield return item;
        }
    }
}
