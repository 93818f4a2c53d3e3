using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.DTM.Interfaces
{
    /// <summary>
    /// The DTM client request handler plugin, published for clients: a registered client's workflows, their
    /// status and results, and the status of its bundle transmissions.
    /// </summary>
    public interface IClientRequestHandler : IAgentPlugin, IInitializationNotificationSupport
    {
        Task<IDisposable> RegisterObserverAsync(ClientAppId clientAppId, IObserver<WorkflowStatusChangeEventArgs> statusObserver, CancellationToken cancellationToken);

        Task SubscribeForNotificationAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        Task<WorkflowStatus> GetStatusAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        Task PublishPendingNotificationsForClientAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

        Task<WorkflowId> StartWorkflowAsync(ClientAppId clientAppId, ClientInformation clientInformation, string workflowJson, CancellationToken ct);

        Task StartWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken ct);

        Task<WorkflowId> CreateWorkflowAsync(ClientAppId clientAppId, ClientInformation clientInformation, string workflowJson, CancellationToken ct);

        Task<WorkflowId> CreateOrGetWorkflowAsync(ClientAppId clientAppId, ClientInformation clientInformation, string workflowJson, CancellationToken ct);

        Task CancelWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken ct);

        Task<WorkflowRecord> RetrieveWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken ct);

        Task<BundleId> GetBundleIdAsync(ClientAppId clientAppId, DateTime dateTime, CancellationToken ct);

        Task<IEnumerable<BundleTransmissionDetail>> GetBundleTransmissionStatusAsync(ClientAppId clientAppId, BundleType bundleType, DateTime dateTime, CancellationToken ct);

        Task<IEnumerable<BundleTransmissionDetail>> GetBundleTransmissionStatusAsync(ClientAppId clientAppId, BundleType bundleType, BundleId bundleId, CancellationToken ct);

        Task<IEnumerable<DailyBundleTransmissions>> GetBundleTransmissionStatusAsync(ClientAppId clientAppId, DateTime fromDate, DateTime toDate, CancellationToken ct);

        IAsyncEnumerable<WorkflowRecord> GetWorkflowRequestHistoryAsync(ClientAppId clientAppId, TimeRange timeRange, CancellationToken ct);

        Task<IReadOnlyList<DailyBundleTransmissions>> InvokeEmergencyDataRetrievalAsync(ClientAppId clientAppId, int lookbackDays, CancellationToken ct);

        Task<IReadOnlyList<WorkflowTransmissionStatus>> GetTransmissionStatusesAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        IAsyncEnumerable<DatatypeId> GetCollectionDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        IAsyncEnumerable<(DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem>?, Exception?)> GetCollectionResultItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        IAsyncEnumerable<(DatatypeId datatypeId, IEnumerable<ICollectionDatatypeItem>?, Exception?)> GetCollectionResultItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, IEnumerable<DatatypeId> ids, CancellationToken cancellationToken);

        IAsyncEnumerable<DatatypeId> GetAnalysisDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        IAsyncEnumerable<(DatatypeId datatypeId, IEnumerable<IAnalysisDatatypeItem>?, Exception?)> GetAnalysisResultItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        IAsyncEnumerable<(DatatypeId datatypeId, IEnumerable<IAnalysisDatatypeItem>?, Exception?)> GetAnalysisResultItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, IEnumerable<DatatypeId> ids, CancellationToken cancellationToken);

        IAsyncEnumerable<DatatypeId> GetAlertDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        IAsyncEnumerable<(DatatypeId datatypeId, IEnumerable<IAlertDatatypeItem>?, Exception?)> GetAlertResultItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        IAsyncEnumerable<(DatatypeId datatypeId, IEnumerable<IAlertDatatypeItem>?, Exception?)> GetAlertResultItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, IEnumerable<DatatypeId> ids, CancellationToken cancellationToken);
    }
}
