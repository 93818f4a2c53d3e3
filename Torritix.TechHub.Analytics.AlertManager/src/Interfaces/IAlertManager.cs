using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.Interfaces
{
    /// <summary>
    /// Interface for running and subscribing to alerts: the Alert Manager plugin publishes it, the
    /// analytics client request handler calls it.
    /// </summary>
    public interface IAlertManager : IMetadataAggregator<IAlertDatatypeMetadata>, IDatatypeStateManagement
    {
        Task<IEnumerable<IAlertDatatypeItem>> RunCustomAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters parameters, CancellationToken ct);

        Task<IEnumerable<IAlertDatatypeItem>> RunDefaultAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);

        Task<IEnumerable<IAlertDatatypeItem>> RunCustomDailyAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly alertDate, IAlertParameters parameters, CancellationToken ct);

        Task<IEnumerable<IAlertDatatypeItem>> RunDefaultDailyAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly alertDate, CancellationToken ct);

        Task<CustomAlertRequestId> SubmitCustomAlertRequestAsync(CustomAlertRequestData customAlertRequest, CancellationToken ct);

        Task<CustomAlertRequestId> RegisterCustomAlertRequestAsync(CustomAlertRequestData customAlertRequest, CancellationToken ct);

        Task CancelCustomAlertRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct);

        Task CancelAllClientRequestsAsync(ClientAppId clientAppId, CancellationToken ct);

        Task SubscribeForCustomAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IAlertParameters parameters, IObserver<IAlertDatatypeItem> observer, TimeSpan duration, CancellationToken ct);

        Task SubscribeForDefaultAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IObserver<IAlertDatatypeItem> observer, TimeSpan duration, CancellationToken ct);

        Task UnsubscribeFromAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IAlertParameters parameters, CancellationToken ct);

        Task UnsubscribeFromAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct);

        Task UnsubscribeClientAsync(ClientAppId clientAppId, CancellationToken ct);

        Task<IEnumerable<AlertSubscription>> RetrieveSubscriptionsRequestsForClientAsync(ClientAppId clientAppId, CancellationToken ct);

        Task<DatatypeStateChangeRequestId> MonitorRealtimeAlertAsync(ClientAppId appId, DatatypeId datatypeId, TimeSpan duration, CancellationToken ct);

        Task<IEnumerable<DatatypeStateChangeRequest>> RetrieveRealtimeAlertMonitoringRequestsAsync(ClientAppId appId, DatatypeId datatypeId, CancellationToken ct);

        Task CancelRealtimeAlertMonitoringRequestAsync(ClientAppId appId, DatatypeStateChangeRequestId requestId, CancellationToken ct);
    }
}
