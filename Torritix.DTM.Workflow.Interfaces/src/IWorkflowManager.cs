namespace Torritix.DTM.Workflow
{
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.PluginInterfaces.Analytics;
    using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The workflow plugin interface.
    /// </summary>
    public interface IWorkflowManager
    {
        #region Methods

        /// <summary>
        /// Registers an observer. When a status event occurs, the
        /// <see cref="IObserver{T}.OnNext"/> method of the observer is called
        /// with the event as an argument.
        /// </summary>
        /// <param name="clientAppId">The client application id.</param>
        /// <param name="statusObserver">
        /// The observer to register.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A disposable object. This must be disposed of in order to
        /// unregister your observer.
        /// </returns>
        Task<IDisposable> RegisterObserverAsync(
            ClientAppId clientAppId,
            IObserver<WorkflowStatusChangeEventArgs> statusObserver,
            CancellationToken cancellationToken);

        /// <summary>
        /// Subscribe to notification event when workflow status has changed.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="workflowId">
        /// The workflow id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task SubscribeForNotificationAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the status of a workflow.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="workflowId">
        /// The workflow id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task containing the current status.
        /// </returns>
        Task<WorkflowStatus> GetStatusAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Creates a new workflow.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="clientInformation">
        /// The client information.
        /// </param>
        /// <param name="workflowJson">
        /// The workflow JSON.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task containing the workflow id.
        /// </returns>
        Task<WorkflowId> CreateWorkflowAsync(ClientAppId clientAppId, ClientInformation clientInformation, string workflowJson, CancellationToken cancellationToken);

        /// <summary>
        /// Creates a new workflow or gets the existing matching workflow.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="clientInformation">
        /// The client information.
        /// </param>
        /// <param name="workflowJson">
        /// The workflow JSON.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task containing the workflow id.
        /// </returns>
        Task<WorkflowId> CreateOrGetWorkflowAsync(ClientAppId clientAppId, ClientInformation clientInformation, string workflowJson, CancellationToken cancellationToken);

        /// <summary>
        /// Runs the workflow.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="clientInformation">
        /// The client information.
        /// </param>
        /// <param name="workflowJson">
        /// The workflow JSON.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task containing the workflow id.
        /// </returns>
        Task<WorkflowId> StartWorkflowAsync(ClientAppId clientAppId, ClientInformation clientInformation, string workflowJson, CancellationToken cancellationToken);

        /// <summary>
        /// Runs the workflow.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="workflowId">
        /// The workflow id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task StartWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Cancels the specified workflow.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="workflowId">
        /// The workflow id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task CancelWorkflowAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// The workflow registration.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="workflowId">
        /// The workflow id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that represents the registration needed for the client.
        /// </returns>
        Task<WorkflowRecord> RetrieveWorkflowAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Gets the workflow request history.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="timeRange">
        /// The time range.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Asynchronous enumerable collection.
        /// </returns>
        IAsyncEnumerable<WorkflowRecord> GetWorkflowRequestHistoryAsync(
            ClientAppId clientAppId,
            TimeRange timeRange,
            CancellationToken cancellationToken);

        /// <summary>
        /// Determines whether [workflow might be running] [the specified client application id].
        /// </summary>
        /// <remarks>
        /// Useful for applications in determining whether a workflow was
        /// previously executed and result data for the given workflow should
        /// therefore be available.
        /// </remarks>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="workflowJson">
        /// The workflow JSON.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A boolean value.
        /// </returns>
        Task<bool> IsWorkflowActiveAsync(ClientAppId clientAppId, string workflowJson, CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the collection type data type ids.
        /// </summary>
        /// <param name="clientAppId">The client App Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The list of data type Ids.</returns>
        IAsyncEnumerable<DatatypeId> GetCollectionDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the Collection Data Type items.
        /// </summary>
        /// <param name="clientAppId">The client app Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="ids">A List of Datatypeid.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A list of Instrumentation datatypes of collection.</returns>
        IAsyncEnumerable<WorkflowResult<ICollectionDatatypeItem>> GetCollectionDatatypeItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId> ids,
            CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the Collection Data Type items.
        /// </summary>
        /// <param name="clientAppId">The client app Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A list of Instrumentation datatypes of collection.</returns>
        IAsyncEnumerable<WorkflowResult<ICollectionDatatypeItem>> GetCollectionDatatypeItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the analysis type data type ids.
        /// </summary>
        /// <param name="clientAppId">The client App Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The list of data type Ids.</returns>
        IAsyncEnumerable<DatatypeId> GetAnalysisDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the Analysis Data Type items.
        /// </summary>
        /// <param name="clientAppId">The client app Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="ids">A List of Datatypeid.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A list of analysis datatype items.</returns>
        IAsyncEnumerable<WorkflowResult<IAnalysisDatatypeItem>> GetAnalysisDatatypeItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId> ids,
            CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the Analysis Data Type items.
        /// </summary>
        /// <param name="clientAppId">The client app Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A list of analysis datatype items.</returns>
        IAsyncEnumerable<WorkflowResult<IAnalysisDatatypeItem>> GetAnalysisDatatypeItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the alert type data type ids.
        /// </summary>
        /// <param name="clientAppId">The client App Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The list of data type Ids.</returns>
        IAsyncEnumerable<DatatypeId> GetAlertDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the Alert Data Type items.
        /// </summary>
        /// <param name="clientAppId">The client app Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="ids">A List of Datatypeid.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A list of alert datatype items.</returns>
        IAsyncEnumerable<WorkflowResult<IAlertDatatypeItem>> GetAlertDatatypeItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId> ids,
            CancellationToken cancellationToken);

        /// <summary>
        /// This method gets the Alert Data Type items.
        /// </summary>
        /// <param name="clientAppId">The client app Id.</param>
        /// <param name="workflowId">The workflow ID.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A list of alert datatype items.</returns>
        IAsyncEnumerable<WorkflowResult<IAlertDatatypeItem>> GetAlertDatatypeItemsAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Checks the saved workflow notification missed.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task PublishPendingNotificationsForClientAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

        /// <summary>
        /// Transmit the schedule.
        /// </summary>
        /// <param name="workflowId">
        /// WorkflowId for this status operation.
        /// </param>
        /// <param name="scheduleName">
        /// The scheduleName.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task TransmitScheduleAsync(WorkflowId workflowId, string scheduleName, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the transmission data unit for a transmission schedule.
        /// </summary>
        /// <param name="transmissionScheduleRequest">The transmission schedule request.</param>
        /// <param name="supplementalClientAppIds">The supplemental client app IDs.</param>
        /// <param name="cancellationToken">Cancellation Token.</param>
        /// <returns>asynchronous task.</returns>
        Task<TransmissionDataUnit> GetTduForTransmissionScheduleAsync(TransmissionScheduleRequest transmissionScheduleRequest, HashSet<ClientAppId> supplementalClientAppIds, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the transmission statuses.
        /// </summary>
        /// <param name="clientAppId">The client application identifier.</param>
        /// <param name="workflowId">The workflow identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task<IReadOnlyList<WorkflowTransmissionStatus>> GetTransmissionStatusesAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            CancellationToken cancellationToken);
        #endregion
    }
}
