/*
 * Passes client alert and analysis queries through to the data manager as async streams. Each
 * method first checks that the calling client app is registered, then awaits common setup that
 * returns a disposable source. That source's token, not the caller's, is handed to the data
 * manager, and each item is yielded unchanged as it arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Constants;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Constants;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Metadata.RegistrationInfoPayloads;
using Torritix.TechHub.Metadata.SdkMetadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions;
using System.Threading.Tasks.Sources;
using DcfCommon = DCF.Common;
using TechHubCommon = Torritix.TechHub.Common;
using Common = Torritix.TechHub.Analytics.Common;

namespace Torritix.TechHub.Analytics;

public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IAgentPlugin,
    IAppRegistration, IStreamingSupport, IDataStreaming, IInitializationNotificationSupport, ISecureFileStoreClient
{

# region AlertHandling

    /// <summary>
    /// As an async iterator, this body runs only when enumeration starts, so a registration failure
    /// surfaces on the first MoveNextAsync rather than when the method is called.
    /// </summary>
    async IAsyncEnumerable<CustomAlertRequestData> IAlertManager.GetPendingCustomClientAlertRequestsAsync(ClientAppId appId, CancellationToken cancellationToken)
    {
        await ValidateClientRegisteredAsync(appId, cancellationToken).ConfigureAwait(false);
        // The using declaration keeps the source alive until the stream finishes or the consumer
        // disposes the enumerator early, so the token stays valid for the whole enumeration.
        using var linkedTokenSource = await PublicMethodCommonInitialCode(cancellationToken).ConfigureAwait(false);
        // ConfigureAwait(false) applies to each awaited step of the inner stream, so continuations
        // do not return to the caller's synchronization context.
        await foreach (var alert in DataManager.RetrieveCustomClientAlertRequestsAsync(appId, linkedTokenSource.Token).ConfigureAwait(false))
        {
            yield return alert;
        }
    }

    #endregion

#region AnalysisHandling
 
        async IAsyncEnumerable<IAnalysisDatatypeItem> IAnalysisManager.GetAnalysisDataItemsIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range,
            CancellationToken cancellationToken)
        {
            await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
            // Unlike the two alert methods, this one also passes the client app id to the common
            // setup.
            using var linkedTokenSource = await PublicMethodCommonInitialCode(clientAppId, cancellationToken).ConfigureAwait(false);
            await foreach (IAnalysisDatatypeItem item in DataManager.RetrieveDailySavedAnalysisDataForClientAsync(clientAppId, datatypeId, itemId, range, linkedTokenSource.Token).ConfigureAwait(false))
            {
                yield return item;
            }
        }

#endregion

#region Alert Manager

    async IAsyncEnumerable<(long, IAlertDatatypeItem, string)> IAlertManager.GetDailyAlertDataWithIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        TimeRange range, CancellationToken cancellationToken)
    {
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);
        using var linkedTokenSource = await PublicMethodCommonInitialCode(cancellationToken).ConfigureAwait(false);
        // The client app id is used only for the registration check; the data manager query is
        // keyed by datatype, item and time range, and each tuple is forwarded as it is.
        await foreach(var data in DataManager.RetrieveDailySavedAlertDataWithIdsAsync(datatypeId,itemId, range, linkedTokenSource.Token ).ConfigureAwait(false))
        {
            yield return data;
        }
    }
}

#endregion
