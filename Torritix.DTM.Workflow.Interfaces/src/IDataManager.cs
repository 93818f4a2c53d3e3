namespace Torritix.DTM.Workflow
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.PluginInterfaces;
    using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

    /// <summary>
    /// Saves and retrieves data related to workflows.
    /// </summary>
    public interface IDataManager
        : IRegistrationSupport,
        IInitializationNotificationSupport,
        IDataManagement,
        IStreamingSupport
    {
        #region Methods

        /// <summary>
        /// Get workflow based on workflowId.
        /// </summary>
        /// <param name="workflowId">
        /// The workflow identifier.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task<WorkflowRecord> GetWorkflowAsync(WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Streams the workflow with its row id; an unknown workflow gives an empty sequence.
        /// </summary>
        IAsyncEnumerable<WorkflowRecord> GetWorkflowWithAllRowsAsync(WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Creates a new workflow.
        /// </summary>
        /// <param name="workflow">
        /// The client workflow information.
        /// </param>
        /// <param name="cancellationToken">token to monitor for cancellation requests.</param>
        /// <returns>
        /// The workflow row id.
        /// </returns>
        Task<long> CreateWorkflowAsync(WorkflowRecord workflow, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the workflow history for a client application.
        /// </summary>
        /// <param name="clientAppId">
        /// The client application identifier.
        /// </param>
        /// <param name="clientWorkflowId">
        /// The client workflow identifier.
        /// </param>
        /// <param name="version">
        /// The version.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The <see cref="IAsyncEnumerable{T}"/>.
        /// </returns>
        IAsyncEnumerable<WorkflowRecord> RetrieveClientWorkflowHistoryAsync(
            ClientAppId clientAppId,
            WorkflowId clientWorkflowId,
            string version,
            CancellationToken cancellationToken);

        /// <summary>
        /// Updates an existing workflow.
        /// </summary>
        /// <param name="workflow">
        /// The client workflow information.
        /// </param>
        /// <param name="cancellationToken">token to monitor for cancellation requests.</param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task UpdateWorkflowAsync(WorkflowRecord workflow, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes workflow based on workflowId.
        /// </summary>
        /// <param name="workflowId">
        /// The workflow identifier.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task DeleteWorkflowAsync(WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Cancels the workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task CancelWorkflowAsync(long workflowRowId, CancellationToken cancellationToken);

        /// <summary>
        /// Sets the workflow status.
        /// </summary>
        /// <param name="workflowId">
        /// The workflow identifier.
        /// </param>
        /// <param name="workflowStatus">
        /// The workflow status.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task SetWorkflowStatusAsync(
            WorkflowId workflowId,
            WorkflowStatus workflowStatus,
            CancellationToken cancellationToken);

        /// <summary>
        /// Saves the data for the requested instrumentation data.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="rowIds">
        /// The row ids associated with the data.
        /// </param>
        /// <param name="datatypeId">
        /// The datatype id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task SaveRequestedInstrumentationResultsAsync(
            long workflowRowId,
            IEnumerable<long> rowIds,
            DatatypeId datatypeId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Saves the data for the requested analysis results.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="rowIds">
        /// The row ids associated with the data.
        /// </param>
        /// <param name="datatypeId">
        /// The datatype id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task SaveRequestedAnalysisResultsAsync(
            long workflowRowId,
            IEnumerable<long> rowIds,
            DatatypeId datatypeId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Saves the data for the requested alert results.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="rowIds">
        /// The row ids associated with the data.
        /// </param>
        /// <param name="datatypeId">
        /// The datatype id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task SaveRequestedAlertResultsAsync(
            long workflowRowId,
            IEnumerable<long> rowIds,
            DatatypeId datatypeId,
            CancellationToken cancellationToken);

        /// <summary>
        /// Saves an exception that was thrown while processing a data type.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="datatypeId">
        /// The datatype id.
        /// </param>
        /// <param name="exception">
        /// The exception to save.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that is running.
        /// </returns>
        Task SaveRequestedDatatypeExceptionAsync(
            long workflowRowId,
            DatatypeId datatypeId,
            Exception exception,
            CancellationToken cancellationToken);

        /// <summary>
        /// Gets the collection data type information for a workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The work flow row id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A listing of the requested data type information for the workflow.
        /// </returns>
        IAsyncEnumerable<(DatatypeId AppDatatypeId, long? RowId, Exception Exception)>
            GetRequestedCollectionDatatypesAsync(long workflowRowId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the analysis data type information for a workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The work flow row id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A listing of the requested data type information for the workflow.
        /// </returns>
        IAsyncEnumerable<(DatatypeId AppDatatypeId, long? RowId, Exception Exception)>
            GetRequestedAnalysisDatatypesAsync(long workflowRowId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the alert data type information for a workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The work flow row id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A listing of the requested data type information for the workflow.
        /// </returns>
        IAsyncEnumerable<(DatatypeId AppDatatypeId, long? RowId, Exception Exception)>
            GetRequestedAlertDatatypesAsync(long workflowRowId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the requested collection data type information for a workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The work flow row id.
        /// </param>
        /// <param name="datatypeIds">
        /// The data type ids.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A listing of the requested data type information for the workflow.
        /// </returns>
        IAsyncEnumerable<(DatatypeId AppDatatypeId, long? RowId, Exception Exception)>
            GetRequestedCollectionDatatypesAsync(
                long workflowRowId,
                IEnumerable<DatatypeId> datatypeIds,
                CancellationToken cancellationToken);

        /// <summary>
        /// Gets the requested analysis data type information for a workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The work flow row id.
        /// </param>
        /// <param name="datatypeIds">
        /// The data type ids.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A listing of the requested data type information for the workflow.
        /// </returns>
        IAsyncEnumerable<(DatatypeId AppDatatypeId, long? RowId, Exception Exception)>
            GetRequestedAnalysisDatatypesAsync(
                long workflowRowId,
                IEnumerable<DatatypeId> datatypeIds,
                CancellationToken cancellationToken);

        /// <summary>
        /// Gets the requested alert data type information for a workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The work flow row id.
        /// </param>
        /// <param name="datatypeIds">
        /// The data type ids.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A listing of the requested data type information for the workflow.
        /// </returns>
        IAsyncEnumerable<(DatatypeId AppDatatypeId, long? RowId, Exception Exception)>
            GetRequestedAlertDatatypesAsync(
                long workflowRowId,
                IEnumerable<DatatypeId> datatypeIds,
                CancellationToken cancellationToken);

        /// <summary>
        /// Persist the full workflow data.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="cancellationToken">token to monitor cancellation requests.</param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task PersistWorkflowAsync(long workflowRowId, CancellationToken cancellationToken);

        /// <summary>
        /// Get the workflow for the specified time range.
        /// </summary>
        /// <param name="appId">
        /// Client application id.
        /// </param>
        /// <param name="timeRange">
        /// The time range.
        /// </param>
        /// <param name="cancellationToken">token to monitor cancellation requests.</param>
        /// <returns>
        /// Enumerable of workflow requests.
        /// </returns>
        IAsyncEnumerable<WorkflowRecord> GetWorkflowRequestHistoryAsync(
            ClientAppId appId,
            TimeRange timeRange,
            CancellationToken cancellationToken);

        /// <summary>
        /// Saves the workflow transmission entry.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="transmissionId">
        /// The transmission id.
        /// </param>
        /// <param name="scheduleName">
        /// The schedule Name.
        /// </param>
        /// <param name="transmissionScheduleTime">
        /// The transmission schedule time.
        /// </param>
        /// <param name="nonTransmissionReason">
        /// The non Transmission Reason code.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task SaveWorkflowTransmissionEntryAsync(
            long workflowRowId,
            TransmissionId transmissionId,
            string scheduleName,
            string transmissionScheduleTime,
            string nonTransmissionReason,
            CancellationToken cancellationToken);

        /// <summary>
        /// Updates the workflow transmission entry such as status or time of transmission.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="transmissionId">
        /// The transmission id.
        /// </param>
        /// <param name="scheduleName">
        /// The schedule name.
        /// </param>
        /// <param name="transmissionScheduleTime">
        /// The transmission schedule time. (Now, MidNight, etc.)
        /// </param>
        /// <param name="nonTransmissionReason">
        /// The reason not transmitted.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// A task that has been started.
        /// </returns>
        Task UpdateWorkflowTransmissionEntryAsync(
            long workflowRowId,
            TransmissionId transmissionId,
            string scheduleName,
            string transmissionScheduleTime,
            string nonTransmissionReason,
            CancellationToken cancellationToken);

        /// <summary>
        /// Gets all the workflow transmissions for a specific workflow.
        /// </summary>
        /// <param name="workflowRowId">
        /// The workflow row id.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The workflow transmission entries.
        /// </returns>
        Task<IReadOnlyList<WorkflowTransmissionEntry>> GetWorkflowTransmissionEntriesAsync(
            long workflowRowId,
            CancellationToken cancellationToken);


        /// <summary>
        /// Saves the Workflow Status of Missed Notification for the client application id.
        /// </summary>
        /// <param name="clientAppId">The identifier of the client application.</param>
        /// <param name="workflowId">The identifier of the workflow.</param>
        /// <param name="cancellationToken">Token to check for cancellation.</param>
        /// <returns>A task.</returns>
        Task<bool> SaveWorkflowMissedNotificationAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the workflow's status for missed notification for a client application id.
        /// </summary>
        /// <param name="clientAppId">The identifier of the client application.</param>
        /// <param name="cancellationToken">Token to check for cancellation.</param>
        /// <returns>A task.</returns>
        Task<List<(WorkflowId workflowId, WorkflowStatus workFlowStatus)>> GetWorkflowMissedNotificationAsync(ClientAppId clientAppId, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes the missed notification entry for a client application id and workflow id.
        /// </summary>
        /// <param name="clientAppId">The identifier of the client application.</param>
        /// <param name="workflowId">The identifier of the workflow.</param>
        /// <param name="cancellationToken">Token to check for cancellation.</param>
        /// <returns>A task.</returns>
        Task<bool> DeleteWorkflowMissedNotificationAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken);
        #endregion
    }
}
