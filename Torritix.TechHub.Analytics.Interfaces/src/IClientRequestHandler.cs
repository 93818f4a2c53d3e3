using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Analytics
{
    /// <summary>
    /// What the Analytics Client Request Handler plugin publishes to its clients (the DTM analytics
    /// executor among them): alerts run, subscribed to and read back, and saved analyses read back.
    /// </summary>
    public interface IClientRequestHandler : Torritix.TechHub.Sdk.Common.PluginInterfaces.IInitializationNotificationSupport,
        Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler.IAppRegistration
    {
        /// <summary>Runs the daily analysis of one datatype for the given date (the DTM orchestrator's analytics executor calls it).</summary>
        IAsyncEnumerable<IAnalysisDatatypeItem> RunDailyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset date, CancellationToken ct);

        /// <summary>
        /// Runs an alert with the client's parameters over the time range.
        /// </summary>
        Task<IEnumerable<IAlertDatatypeItem>> RunCustomAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters parameters, CancellationToken ct);

        /// <summary>
        /// Runs an alert with its default parameters on the day of <paramref name="alertDate"/>.
        /// </summary>
        Task<IEnumerable<IAlertDatatypeItem>> RunDefaultDailyAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset alertDate, CancellationToken ct);

        /// <summary>
        /// Sends the alerts of the datatype and item, with default parameters, to the observer until unsubscribed.
        /// </summary>
        Task SubscribeForDefaultAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IObserver<IAlertDatatypeItem> observer, CancellationToken ct);

        /// <summary>
        /// Ends every alert subscription of the client for the datatype and item.
        /// </summary>
        Task UnsubscribeFromAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct);

        /// <summary>
        /// The saved alerts of the range with their row ids and the names of their files in the file store.
        /// </summary>
        IAsyncEnumerable<(long, IAlertDatatypeItem, string)> RetrieveSavedAlertDataWithIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        /// <summary>
        /// The saved alerts of the range that were made for the client, with the names of their files in the file store.
        /// </summary>
        IAsyncEnumerable<(IAlertDatatypeItem Item, string GroupName)> RetrieveSavedAlertDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        /// <summary>
        /// The saved daily analyses of the range with their row ids.
        /// </summary>
        IAsyncEnumerable<(long, IAnalysisDatatypeItem)> RetrieveDailySavedAnalysisDataWithIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        /// <summary>
        /// The saved analyses of the range that were made for the client.
        /// </summary>
        IAsyncEnumerable<IAnalysisDatatypeItem> RetrieveSavedAnalysisDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, CancellationToken cancellationToken);

        // The members below are the ones the workflow manager calls (as the analytics client request handler holds them).

        IAsyncEnumerable<IAnalysisDatatypeItem> RunCustomAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);
        Task<IEnumerable<IAlertDatatypeItem>> RunDefaultAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);
        Task<DatatypeStateChangeRequestId> MonitorRealtimeAlertAsync(ClientAppId appId, DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken);
        Task CancelRealtimeAlertMonitoringRequestAsync(ClientAppId appId, DatatypeStateChangeRequestId datatypeStateChangeRequestId, CancellationToken cancellationToken);
        Task<List<long>> RetrieveAnalysisDataRowIdsForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, Torritix.DTM.Workflow.TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken);
        Task<List<long>> RetrieveAnalysisDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, Torritix.DTM.Workflow.TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken);
        Task<List<long>> RetrieveAlertDataRowIdsForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, Torritix.DTM.Workflow.TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken);
        Task<List<long>> RetrieveAlertDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, Torritix.DTM.Workflow.TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken);
        IAsyncEnumerable<(DatatypeId, IAnalysisDatatypeItem)> RetrieveSavedAnalysisDataAsync(ClientAppId clientAppId, IEnumerable<long>? rowIds = null, CancellationToken cancellationToken = default);
        IAsyncEnumerable<(DatatypeId, IAlertDatatypeItem)> RetrieveSavedAlertDataAsync(ClientAppId clientAppId, IEnumerable<long> rowIds, CancellationToken cancellationToken = default);
    }
}
