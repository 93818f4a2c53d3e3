using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using static Torritix.TechHub.Common.PluginInformation;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json;
using DataRowExtensions = System.Data.DataRowExtensions;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;

namespace Torritix.RENLABEX.Workflow;

/// <summary>
/// Workflow data manager
/// </summary>
[DtpPlugin("{3C9306B7-CFBE-4936-8B45-B60C8ACA7EDC}", "Workflow Data Manager Plugin", "Provides access to workflow data and entity methods")]
[DtpPublisher]
[PublishedInterface(typeof(IDataManager))]
[PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
public sealed class WorkflowDataManager :
    BaseDataManager,
    IDataManager,
    IRegistrationSupport,
    IInitializationNotificationSupport,
    IDataManagement,
    IStreamingSupport,
    IAgentPlugin,
    IDisposable
{
    private const string Name = "Workflow Data Manager Plugin";

    private const string LogId = "WrkflwDataMgr";

    private const string Description = "Provides access to workflow data and entity methods";

    /// <summary>
    /// Flag to determine if the base class has been initialized
    /// </summary>
    private bool _baseInitialized;

    /// <summary>
    /// Contains initialization state notification support
    /// </summary>
    private readonly InitializationNotificationSupport _notificationSupport;

    /// <summary>
    /// Creates the workflow data manager.
    /// </summary>
    /// <param name="agent">Hosting agent.</param>
    public WorkflowDataManager(IAgent agent)
        : base(LogId, SupportFlags.Registration | SupportFlags.PeriodicCleanup, "Workflow")
    {
        // Initialization is signalled only when every condition listed here holds: base class
        // ready, local setup finished, and all seven table references assigned. Adding a table
        // means adding a condition here as well.
        _notificationSupport = new InitializationNotificationSupport(
            this,
            _log,
            [
                new InitializationNotificationCondition("BaseDataManager initialized", () => _baseInitialized),
                new InitializationNotificationCondition("Initialized", () => _initialized),
                new InitializationNotificationCondition("_workflows table reference obtained", () => _workflows != null),
                new InitializationNotificationCondition("_workflowInstrumentationResults table reference obtained", () => _workflowInstrumentationResults != null),
                new InitializationNotificationCondition("_workflowAnalysisResults table reference obtained", () => _workflowAnalysisResults != null),
                new InitializationNotificationCondition("_workflowAlertsResults table reference obtained", () => _workflowAlertsResults != null),
                new InitializationNotificationCondition("_workflowExceptions table reference obtained", () => _workflowExceptions != null),
                new InitializationNotificationCondition("_workflowTransmission table reference obtained", () => _workflowTransmission != null),
                new InitializationNotificationCondition("_missedWorkflowNotifications table reference obtained", () => _missedWorkflowNotifications != null)
            ]);

        // Events from the helper are re-raised as this plugin's own event, so listeners see a
        // single source for the state of this plugin.
        _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

        // The base class may finish initializing before or after this handler is attached, so the
        // handler is added first and the current state is then checked once to cover the case
        // where the event was already raised.
        Task.Run(async () =>
        {
            // Listen to the base class initialization state
            base.InitializationStateNotification += (s, e) => OnBaseInitialized(e.CurrentState);

            if (await base.GetCurrentInitializationStateAsync() == InitializationState.Initialized)
            {
                OnBaseInitialized(InitializationState.Initialized);
            }
        });
    }

    /// <summary>
    /// Event that is raised when the initialization state changes
    /// </summary>
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <summary>
    /// Gets the name and version number that identifies the current initialization state.
    /// </summary>
    /// <returns>
    /// A task that when complete provides the current state name and version.
    /// </returns>
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        // Delegate the call to the initialization notification helper
        return await _notificationSupport.GetCurrentInitializationStateAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// A notification received when the DTP client initialization sequence has been completed.
    /// </summary>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>Task.</returns>
    protected override async Task OnInitializationCompleteAsync(CancellationToken ct)
    {
        // Initialization completion is held back until the helper reports started, so callers
        // never see this plugin as ready before its tables exist.
        await _notificationSupport.WaitUntilStartedAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Creates a new workflow record.
    /// </summary>
    /// <param name="workflow">Type record defining the workflow</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Record row identifier for update calls.</returns>
    public async Task<long> CreateWorkflowAsync(WorkflowRecord workflow, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(workflow, nameof(workflow));

        // Every column written below that is declared NotNull or used as a key must be present;
        // name and version are checked as well, even though their columns allow null.
        if (workflow.WorkflowId == null ||
            workflow.ClientAppId == null ||
            string.IsNullOrWhiteSpace(workflow.Json) ||
            workflow.ClientWorkflowId == null ||
            string.IsNullOrWhiteSpace(workflow.Version) ||
            string.IsNullOrEmpty(workflow.ClientAppName) ||
            string.IsNullOrEmpty(workflow.ClientAppVersion))
        {
            throw new InvalidOperationException("Invalid workflow object");
        }

        // Row identifiers come from the Id column, which auto-increments from 1, so a valid row id
        // is always greater than zero; other methods rely on this when they reject values of zero
        // or less.
        try
        {
            List<IDbDataParameter> values =
            [
                await CreateParameterAsync(
                    DataNames.Column.WorkflowId,
                    workflow.WorkflowId,
                    DbType.Guid, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.ClientAppId,
                    workflow.ClientAppId, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.Status,
                    new WorkflowPendingStatus().ToJson(), ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.Json,
                    workflow.Json, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.CreationTime,
                    DateTimeOffset.UtcNow, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.ModificationTime,
                    DateTimeOffset.MinValue, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.CompletionTime,
                    DateTimeOffset.MinValue, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.ClientWorkflowId,
                    workflow.ClientWorkflowId,
                    DbType.Guid, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.Version,
                    workflow.Version, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.ClientAppName,
                    workflow.ClientAppName, ct).ConfigureAwait(false),
                await CreateParameterAsync(
                    DataNames.Column.ClientAppVersion,
                    workflow.ClientAppVersion, ct).ConfigureAwait(false)
            ];

            long workflowDbRow = await _dataStore
                .CreateRecordByReferenceAndReturnRowIdAsync(_workflows!, values, ct)
                .ConfigureAwait(false);

            // The in-memory result buffer is keyed by the new row id. Save, Persist and Cancel
            // calls for this workflow fail if this entry is missing, so it must be added before
            // the row id is returned.
            _workflowResults.TryAdd(workflowDbRow, new WorkflowResults());

            return workflowDbRow;
        }
        catch (Exception ex)
        {
            _log.Error("An exception occurred while creating workflow").Debug(ex);
            throw;
        }
    }

    /// <summary>
    /// Streams the stored workflow with its row id; an unknown workflow id gives an empty sequence.
    /// </summary>
    public async IAsyncEnumerable<WorkflowRecord> GetWorkflowWithAllRowsAsync(WorkflowId workflowId,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        WorkflowRecord? workflow;
        try
        {
            workflow = await GetWorkflowAsync(workflowId, cancellationToken).ConfigureAwait(false);
        }
        catch (InvalidOperationException)
        {
            // GetWorkflowAsync throws this when no row holds the id.
            workflow = null;
        }

        if (workflow != null)
        {
            yield return workflow;
        }
    }

    /// <summary>
    /// Gets a workflow based on the workflow id provided
    /// </summary>
    /// <param name="workflowId">Workflow identifier to retrieve</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Workflow record type</returns>
    /// <exception cref="InvalidOperationException">Thrown if a workflow is not found</exception>
    public async Task<WorkflowRecord> GetWorkflowAsync(WorkflowId workflowId, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(workflowId, nameof(workflowId));

        List<(IDbDataParameter columnName, string condition)> parameters =
        [
            (await CreateParameterAsync(
                DataNames.Column.WorkflowId,
                workflowId,
                DbType.Guid,
                ct).ConfigureAwait(false), ValueComparisonOperator.Equals)
        ];

        using DataSet result = await _dataStore.ReadRecordByReferenceAsync(_workflows!, parameters, cancellationTokenSource: ct)
                                               .ConfigureAwait(false);

        // Tables[0] is indexed directly; an empty result is expected to come back as a table with
        // no rows, not as a missing table.
        DataTable? table = result.Tables[0];

        if (table?.Rows == null ||
            table.Rows.Count == 0 ||
            table.Rows[0] == null)
        {
            throw new InvalidOperationException($"No workflow found for {workflowId}");
        }

        DataRow row = table.Rows[0];

        long id = row.Field<long>(DataNames.Column.Id);
        ClientAppId clientAppId = new ClientAppId(row.Field<string>(DataNames.Column.ClientAppId));
        string json = row.Field<string>(DataNames.Column.Json)!;
        WorkflowStatus? status = RetrieveStatusColumn(row);
        // The creation time is parsed with DateTimeOffset.Parse here, while
        // CreateWorkflowRecordAsync uses the data store's own date parser, so the two readers
        // depend on different string formats.
        DateTimeOffset timestamp = DateTimeOffset.Parse(row.Field<string>(DataNames.Column.CreationTime)!);
        DateTimeOffset completionTimestamp = DateTimeOffset.Parse(row.Field<string>(DataNames.Column.CompletionTime)!);
        string clientAppName = row.Field<string>(DataNames.Column.ClientAppName)!;
        string clientAppVersion = row.Field<string>(DataNames.Column.ClientAppVersion)!;

        return new WorkflowRecord(
            workflowId,
            clientAppId,
            json,
            status,
            timestamp,
            completionTimestamp,
            id,
            ClientAppName: clientAppName,
            ClientAppVersion: clientAppVersion);
    }

    /// <summary>
    /// Retrieves all workflow records for a specific client workflow  sorted by time in descending time order 
    /// </summary>
    /// <param name="clientAppId">ClientAppId</param>
    /// <param name="clientWorkflowId">ClientWorkflowId</param>
    /// <param name="version">Version</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>WorkflowRecord type</returns>
    /// <exception cref="InvalidOperationException">Thrown if there is no workflow stored for the given parameter</exception>
    public async IAsyncEnumerable<WorkflowRecord> RetrieveClientWorkflowHistoryAsync(ClientAppId clientAppId,
        WorkflowId clientWorkflowId, string version,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(clientAppId, nameof(clientAppId));
        ArgumentNullException.ThrowIfNull(clientWorkflowId, nameof(clientWorkflowId));
        ArgumentException.ThrowIfNullOrWhiteSpace(version, nameof(version));

        List<(IDbDataParameter columnName, string condition)> parameters =
        [
            (await CreateParameterAsync(
                    DataNames.Column.ClientAppId,
                    clientAppId,
                    DbType.Guid, ct).ConfigureAwait(false), ValueComparisonOperator.Equals),
            (await CreateParameterAsync(
                    DataNames.Column.ClientWorkflowId,
                    clientWorkflowId,
                    DbType.Guid, ct).ConfigureAwait(false), ValueComparisonOperator.Equals),
            (await CreateParameterAsync(
                    DataNames.Column.Version,
                    version,
                    DbType.String, ct).ConfigureAwait(false), ValueComparisonOperator.Equals)
        ];
        using DataSet result = await _dataStore
                                     .ReadRecordByReferenceAsync(_workflows!, parameters, andOr: CriteriaMatchOperator.All, ct)
                                     .ConfigureAwait(false);

        DataTable? table = result.Tables[0];
        if (table?.Rows == null ||
            table.Rows.Count == 0 ||
            table.Rows[0] == null)
        {
            // An empty history raises an exception instead of yielding nothing. Because this is an
            // iterator, the exception appears on the caller's first MoveNextAsync, not when the
            // method is called.
            throw new InvalidOperationException($"No workflow found for {clientAppId}");
        }

        foreach (DataRow row in table.AsEnumerable())
        {
            ct.ThrowIfCancellationRequested();
            yield return await CreateWorkflowRecordAsync(row, ct)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Updates the workflow record.
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the workflow is not found.</exception>
    /// <param name="workflow">Workflow record with updated value</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    public async Task UpdateWorkflowAsync(WorkflowRecord workflow, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(workflow, nameof(workflow));

        // Either identifier is enough: WorkflowId is used when present, and RowId is used only
        // when WorkflowId is null.
        if (workflow.WorkflowId == null)
        {
            if (workflow.RowId == null)
            {
                throw new InvalidOperationException("Invalid workflow object");
            }
        }

        IDbDataParameter parameters =
            workflow.WorkflowId == null
                ? await CreateParameterAsync(
                    DataNames.Column.Id,
                    workflow.RowId, DbType.Int64, ct).ConfigureAwait(false)
                : await CreateParameterAsync(
                    DataNames.Column.WorkflowId,
                    workflow.WorkflowId, DbType.Guid, ct).ConfigureAwait(false);
        // Only non-null fields are written, so a partial record updates just those columns.
        // ModificationTime is always stamped.
        List<IDbDataParameter> updateParams = new();

        if (workflow.ClientAppId != null)
        {
            updateParams.Add(await CreateParameterAsync(
                DataNames.Column.ClientAppId,
                workflow.ClientAppId, ct).ConfigureAwait(false));
        }

        if (workflow.Json != null)
        {
            updateParams.Add(await CreateParameterAsync(
                DataNames.Column.Json,
                workflow.Json, ct).ConfigureAwait(false));

        }

        if (workflow.CreationTime != null)
        {
            updateParams.Add(await CreateParameterAsync(
                DataNames.Column.CreationTime,
                workflow.CreationTime.Value,
                ct).ConfigureAwait(false));
        }

        if (workflow.CompletionTime != null)
        {
            updateParams.Add(await CreateParameterAsync(
                DataNames.Column.CompletionTime,
                workflow.CompletionTime.Value,
                ct).ConfigureAwait(false));
        }

        if (workflow.Status != null)
        {
            updateParams.Add(await CreateParameterAsync(
                DataNames.Column.Status,
                workflow.Status.ToJson(),
                ct).ConfigureAwait(false));

        }


        updateParams.Add(await CreateParameterAsync(
            DataNames.Column.ModificationTime,
            DateTimeOffset.UtcNow,
            ct).ConfigureAwait(false));

        // The update must match exactly one row. WorkflowId has a unique index and Id is the
        // primary key, so any other count means the workflow was not found.
        if (await _dataStore
                  .UpdateRecordByReferenceAsync(_workflows!, parameters, updateParams, ct)
                  .ConfigureAwait(false) != 1)
        {
            throw new InvalidOperationException("No workflow found to update..");
        }
    }

    /// <summary>
    /// Deletes the specified workflow record.
    /// </summary>
    /// <param name="workflowId">Workflow identifier.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    public async Task DeleteWorkflowAsync(WorkflowId workflowId, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(workflowId, nameof(workflowId));

        IDbDataParameter parameters
            = await CreateParameterAsync(DataNames.Column.WorkflowId, workflowId, DbType.Guid, ct).ConfigureAwait(false);
        int deleted = await _dataStore
                            .DeleteRecordByReferenceAsync(_workflows!, parameters, ValueComparisonOperator.Equals, cancellationTokenSource: ct)
                            .ConfigureAwait(false);

        // A missing workflow is only logged, not raised, so repeated deletes and cleanup of rows
        // already removed do not fail.
        if (deleted <= 0)
        {
            _log.Warning($"No workflow found to delete for workflow {workflowId}");
        }
        else
        {
            _log.Debug($"Removed {deleted} result(s) created for workflow {workflowId}");
        }
    }

    /// <summary>
    /// Cancels any in progress workflow operation.
    /// </summary>
    /// <param name="workflowRowId">Workflow record row identifier to cancel.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Task.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the <paramref name="workflowRowId"/> is invalid.</exception>
    public Task CancelWorkflowAsync(long workflowRowId, CancellationToken cancellationToken)
    {
        if (workflowRowId <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(workflowRowId));
        }

        // Cancelling drops the buffered results without persisting them. A later Persist or Save
        // for this row id will then throw because its entry is gone.
        if (!_workflowResults.TryRemove(workflowRowId, out var _))
        {
            string msg = $"No existing Workflow match the {workflowRowId} row identifier";
            _log.Error(msg);
            throw new DtpException(msg);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Persists the workflow results accumulated during the operation lifetime.
    /// </summary>
    /// <param name="workflowRowId">Workflow row identifier to persist.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <exception cref="InvalidOperationException">Thrown if the <paramref name="workflowRowId"/> is invalid.</exception>
    public async Task PersistWorkflowAsync(long workflowRowId, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        if (workflowRowId <= 0)
        {
            throw new InvalidOperationException($"Invalid {nameof(workflowRowId)} ({workflowRowId})");
        }

        if (!_workflowResults.TryGetValue(workflowRowId, out WorkflowResults? workflowResult))
        {
            throw new InvalidOperationException($"No Workflow Result found for {workflowRowId}");
        }

        try
        {
            // The status is marked completed before the result rows are written, and outside the
            // transaction. If the transaction fails, the workflow stays marked completed and the
            // buffer entry is kept, because the removal at the end is never reached.
            await UpdateWorkflowAsync(new WorkflowRecord(
                                          RowId: workflowRowId,
                                          Status: new WorkflowCompletedStatus(),
                                          CompletionTime: DateTimeOffset.UtcNow),
                                      ct)
                .ConfigureAwait(false);

            // Begin transaction
            using Transaction transaction = await _dataStore.BeginTransactionAsync(cancellationToken)
                                                                                             .ConfigureAwait(false);

            async Task PersistDatatypeResultsAsync(Transaction transaction,
                                                   RegisteredObject table,
                                                   long workflowRowId,
                                                   KeyValuePair<DatatypeId, HashSet<long>>
                                                       datatypeResults,
                                                   CancellationToken cancellationToken)
            {
                // Each parameter object is created once and its Value is overwritten on every row,
                // so all inserts share the same three parameter instances.
                IDbDataParameter workflowParameter
                    = await CreateParameterAsync(
                                                 DataNames.Column.WorkflowRowId, 0, DbType.Int64, ct)
                          .ConfigureAwait(false);
                IDbDataParameter resultParameter = await CreateParameterAsync(
                                                              DataNames.Column.ResultRowId, 0, DbType.Int64,
                                                              ct)
                                                       .ConfigureAwait(false);
                IDbDataParameter datatypeParameter = await CreateParameterAsync(
                                                                DataNames.Column.DatatypeId, Guid.Empty,
                                                                ct)
                                                         .ConfigureAwait(false);

                List<IDbDataParameter> values = [workflowParameter, resultParameter, datatypeParameter];

                foreach (long resultRowId in datatypeResults.Value)
                {
                    // This log line is written once per row, not once per datatype; the count it
                    // shows is the size of the whole set.
                    _log.Trace(
                        $"Updating {DatatypeMetadataVault.GetMetadata(datatypeResults.Key).Name} |{datatypeResults.Value.Count} results for workflow {workflowRowId}");

                    workflowParameter.Value = workflowRowId;
                    resultParameter.Value = resultRowId;
                    datatypeParameter.Value = datatypeResults.Key;

                    await _dataStore.CreateRecordAsync(transaction, table, values, ct)
                                                                      .ConfigureAwait(false);
                }
            }

            async Task PersistDatatypeExceptionsAsync(Transaction transaction,
                                                      RegisteredObject table,
                                                      long workflowRowId,
                                                      KeyValuePair<DatatypeId, string>
                                                          datatypeException,
                                                      CancellationToken cancellationToken)
            {
                IDbDataParameter workflowParameter
                    = await CreateParameterAsync(
                                                 DataNames.Column.WorkflowRowId, workflowRowId, DbType.Int64, ct)
                          .ConfigureAwait(false);
                IDbDataParameter resultParameter = await CreateParameterAsync(
                                                              DataNames.Column.Exception,
                                                              datatypeException.Value,
                                                              DbType.String,
                                                              ct)
                                                       .ConfigureAwait(false);
                IDbDataParameter datatypeParameter = await CreateParameterAsync(
                                                                DataNames.Column.DatatypeId,
                                                                datatypeException.Key,
                                                                ct)
                                                         .ConfigureAwait(false);

                List<IDbDataParameter> values = [workflowParameter, resultParameter, datatypeParameter];

                await _dataStore.CreateRecordAsync(transaction, table, values, ct).ConfigureAwait(false);
            }
            // Persist all result types
            foreach (KeyValuePair<DatatypeId, HashSet<long>> datatypeResults in workflowResult
                         .InstrumentationResults)
            {
                await PersistDatatypeResultsAsync(
                    transaction,
                    _workflowInstrumentationResults!,
                    workflowRowId,
                    datatypeResults,
                    ct).ConfigureAwait(false);
            }

            foreach (KeyValuePair<DatatypeId, HashSet<long>> datatypeResults in workflowResult.AnalysisResults)
            {
                await PersistDatatypeResultsAsync(
                    transaction,
                    _workflowAnalysisResults!,
                    workflowRowId,
                    datatypeResults,
                    ct).ConfigureAwait(false);
            }

            foreach (KeyValuePair<DatatypeId, HashSet<long>> datatypeResults in workflowResult.AlertResults)
            {
                await PersistDatatypeResultsAsync(
                    transaction,
                    _workflowAlertsResults!,
                    workflowRowId,
                    datatypeResults,
                    ct).ConfigureAwait(false);
            }

            // The exceptions dictionary holds at most one entry per datatype, because
            // SaveRequestedDatatypeExceptionAsync replaces older entries. Each datatype therefore
            // writes one exception row.
            foreach (KeyValuePair<DatatypeId, string> datatypeResults in workflowResult.Exceptions)
            {
                await PersistDatatypeExceptionsAsync(
                    transaction,
                    _workflowExceptions!,
                    workflowRowId,
                    datatypeResults,
                    ct).ConfigureAwait(false);
            }

            // Ready to commit all changes to the database
            await _dataStore.CommitAsync(transaction, ct).ConfigureAwait(false);

            // The buffer entry is removed only after a successful commit. If the commit fails, the
            // entry remains and Persist can be called again.
            _workflowResults.Remove(workflowRowId, out _);
        }
        catch (Exception ex)
        {
            _log.Error($"An exception occurred while updating workflow {workflowRowId}").Debug(ex);
            throw;
        }
    }

    /// <summary>
    /// Sets the status of the workflow
    /// </summary>
    /// <param name="workflowId">The workflow identifier for this workflow</param>
    /// <param name="workflowStatus">The updated workflow status</param>    
    /// <param name="cancellationToken">Cancellation token.</param>
    public async Task SetWorkflowStatusAsync(WorkflowId workflowId, WorkflowStatus workflowStatus, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        try
        {
            await UpdateWorkflowAsync(new WorkflowRecord(
                                          WorkflowId: workflowId,
                                          Status: workflowStatus,
                                          CompletionTime: DateTimeOffset.UtcNow),
                                      ct)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log.Error($"An exception occurred while updating status for workflow {workflowId}").Debug(ex);
            // If the status update fails, a second update marks the workflow as Failed. If that
            // update also throws, its exception replaces the original one.
            await UpdateWorkflowAsync(new WorkflowRecord(
                                          WorkflowId: workflowId,
                                          Status: new WorkflowFailedStatus("Failed to commit changes to database."),
                                          CompletionTime: DateTimeOffset.UtcNow),
                                          ct)
                .ConfigureAwait(false);
            throw;
        }
    }

    /// <summary>
    /// Retrieves workflows resulting from API calls
    /// </summary>
    /// <param name="clientAppId">Client app ID</param>
    /// <param name="timeRange">The time range</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>List of workflows</returns>
    public async IAsyncEnumerable<WorkflowRecord> GetWorkflowRequestHistoryAsync(ClientAppId clientAppId,
        TimeRange timeRange,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(clientAppId, nameof(clientAppId));
        // The range is converted to UTC so that it compares in the same time base as creation
        // times, which are always written from UtcNow.
        timeRange = timeRange.ToUniversalTime();

        _log.Trace($@"Retrieving workflow by {clientAppId} with all item id from {timeRange.Start} to {timeRange.End}.");

        List<(IDbDataParameter columnName, string condition)> parameters = [
            (await CreateParameterAsync(
                DataNames.Column.ClientAppId,
                clientAppId,
                DbType.Guid, ct).ConfigureAwait(false), ValueComparisonOperator.Equals),
            (await CreateParameterAsync(
                DataNames.Column.CreationTime,
                timeRange.Start, ct).ConfigureAwait(false), ValueComparisonOperator.GreaterThanOrEqual),
            (await CreateParameterAsync(
                DataNames.Column.CreationTime,
                timeRange.End, ct).ConfigureAwait(false), ValueComparisonOperator.LessThanOrEqual)] ;

        using DataSet result = await _dataStore.ReadRecordByReferenceAsync(_workflows!, parameters, CriteriaMatchOperator.All, ct)
                                               .ConfigureAwait(false);

        DataTable? table = result.Tables[0];

        if (table?.Rows == null ||
            table.Rows.Count == 0 ||
            table.Rows[0] == null)
        {
            throw new InvalidOperationException($"No workflow found for {clientAppId}");
        }

        foreach (DataRow row in table.AsEnumerable())
        {
            ct.ThrowIfCancellationRequested();
            yield return await CreateWorkflowRecordAsync(row, ct)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Gets all the datatype identifiers and the row identifiers for all alert results created so far for the specified workflow id.
    /// </summary>
    /// <param name="workflowRowId">Workflow identifier to check.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Datatype identifiers.</returns>
    public IAsyncEnumerable<
        (DatatypeId AppDatatypeId, long? RowId, Exception? Exception)> GetRequestedAlertDatatypesAsync(long workflowRowId,
            CancellationToken cancellationToken)
    {
        return GetRequestedDatatypesAsync(workflowRowId, null, _workflowAlertsResults!, cancellationToken);
    }

    /// <summary>
    /// Gets all the datatype identifiers and the row identifiers for all alert results created so far for the specified workflow id.
    /// </summary>
    /// <param name="workflowRowId">Workflow identifier to check.</param>
    /// <param name="datatypeIds">Filter datatype identifiers.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Datatype identifiers.</returns>
    public IAsyncEnumerable<
        (DatatypeId AppDatatypeId, long? RowId, Exception? Exception)> GetRequestedAlertDatatypesAsync(long workflowRowId,
            IEnumerable<DatatypeId>? datatypeIds, CancellationToken cancellationToken)
    {
        return GetRequestedDatatypesAsync(workflowRowId, datatypeIds, _workflowAlertsResults!, cancellationToken);
    }

    /// <summary>
    /// Gets all the datatype identifiers and the row identifiers for all analysis results created so far for the specified workflow id.
    /// </summary>
    /// <param name="workflowRowId">Workflow identifier to check.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Datatype identifiers.</returns>
    public IAsyncEnumerable<
        (DatatypeId AppDatatypeId, long? RowId, Exception? Exception)> GetRequestedAnalysisDatatypesAsync(long workflowRowId,
            CancellationToken cancellationToken)
    {
        return GetRequestedDatatypesAsync(workflowRowId, null, _workflowAnalysisResults!, cancellationToken);
    }

    /// <summary>
    /// Gets all the datatype identifiers and the row identifiers for Analysis results created so far for the specified workflow id.
    /// </summary>
    /// <param name="workflowRowId">Workflow identifier to check.</param>
    /// <param name="datatypeIds">Filter datatype identifiers.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Datatype identifiers.</returns>
    public IAsyncEnumerable<
        (DatatypeId AppDatatypeId, long? RowId, Exception? Exception)> GetRequestedAnalysisDatatypesAsync(long workflowRowId,
            IEnumerable<DatatypeId>? datatypeIds, CancellationToken cancellationToken)
    {
        return GetRequestedDatatypesAsync(
            workflowRowId,
            datatypeIds,
            _workflowAnalysisResults!,
            cancellationToken);
    }

    /// <summary>
    /// Gets all the datatype identifiers and the row identifiers for instrumentation results created so far for the specified workflow id.
    /// </summary>
    /// <param name="workflowRowId">Workflow identifier to check.</param>
    /// <param name="datatypeIds">Filter datatype identifiers.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Datatype identifiers.</returns>
    public IAsyncEnumerable<
        (DatatypeId AppDatatypeId, long? RowId, Exception? Exception)> GetRequestedCollectionDatatypesAsync(long workflowRowId,
            IEnumerable<DatatypeId> datatypeIds, CancellationToken cancellationToken)
    {
        return GetRequestedDatatypesAsync(workflowRowId, datatypeIds, _workflowInstrumentationResults!, cancellationToken);
    }

    /// <summary>
    /// Gets all the datatype identifiers and the row identifiers for instrumentation results created so far for the specified workflow id.
    /// </summary>
    /// <param name="workflowRowId">Workflow identifier to check.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Datatype identifiers.</returns>
    public IAsyncEnumerable<
        (DatatypeId AppDatatypeId, long? RowId, Exception? Exception)>
        GetRequestedCollectionDatatypesAsync(long workflowRowId, CancellationToken cancellationToken)
    {
        return GetRequestedDatatypesAsync(workflowRowId, null, _workflowInstrumentationResults!, cancellationToken);
    }

    /// <summary>
    /// Save a collection of requested row identifiers and it's datatype for the specified workflow identifier.
    /// </summary>
    /// <param name="workflowRowId">Associated workflow row identifier.</param>
    /// <param name="rowIds">Row identifiers to save.</param>
    /// <param name="datatypeId">Associated datatype identifier to save.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    public async Task SaveRequestedAlertResultsAsync(long workflowRowId, IEnumerable<long> rowIds,
        DatatypeId datatypeId, CancellationToken cancellationToken)
    {
        await SaveRequestedResultsAsync(
                                        workflowRowId,
                                        rowIds,
                                        datatypeId,
                                        wfr => wfr.AlertResults,
                                        cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Save a collection of requested row identifiers and it's datatype for the specified workflow identifier.
    /// </summary>
    /// <param name="workflowRowId">Associated workflow row identifier.</param>
    /// <param name="rowIds">Row identifiers to save.</param>
    /// <param name="datatypeId">Associated datatype identifier to save.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    public async Task SaveRequestedAnalysisResultsAsync(long workflowRowId, IEnumerable<long> rowIds,
        DatatypeId datatypeId, CancellationToken cancellationToken)
    {
        await SaveRequestedResultsAsync(
                                        workflowRowId,
                                        rowIds,
                                        datatypeId,
                                        wfr => wfr.AnalysisResults,
                                        cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Save a collection of requested row identifiers and it's datatype for the specified workflow identifier.
    /// </summary>
    /// <param name="workflowRowId">Associated workflow row identifier.</param>
    /// <param name="rowIds">Row identifiers to save.</param>
    /// <param name="datatypeId">Associated datatype identifier to save.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    public async Task SaveRequestedInstrumentationResultsAsync(long workflowRowId, IEnumerable<long> rowIds,
        DatatypeId datatypeId, CancellationToken cancellationToken)
    {
        await SaveRequestedResultsAsync(
                                        workflowRowId,
                                        rowIds,
                                        datatypeId,
                                        wfr => wfr.InstrumentationResults,
                                        cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Saves an exception to be returned to the UI when the user looks at the status of the results.
    /// </summary>
    /// <param name="workflowRowId">Associated workflow row identifier.</param>
    /// <param name="datatypeId">Datatype identifier of the data type that failed.</param>
    /// <param name="exception">Exception to serialize and save.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns><see cref="Task"/>.</returns>
    public async Task SaveRequestedDatatypeExceptionAsync(long workflowRowId, DatatypeId datatypeId,
        Exception exception, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        if (workflowRowId <= 0)
        {
            throw new ArgumentOutOfRangeException($"Invalid {nameof(workflowRowId)}  ({workflowRowId})");
        }

        if (!_workflowResults.TryGetValue(workflowRowId, out WorkflowResults? workflowResult))
        {
            throw new InvalidOperationException($"No Workflow Result found for {workflowRowId}");
        }

        // TypeNameHandling.All stores the concrete exception type in the JSON, so
        // DeserializeException can rebuild the same type later. Both sides must use matching
        // settings.
        JsonSerializerSettings serializerSettings =
            new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.All};

        // Serialize the exception
        string serializedException =
            JsonConvert.SerializeObject(exception, serializerSettings);

        // Only the latest exception per datatype is kept; a newer one overwrites the older one and
        // the replacement is logged.
        workflowResult.Exceptions.AddOrUpdate(
            datatypeId,
            serializedException,
            (key, oldValue) =>
            {
                _log.Debug($"Data type \"{datatypeId}\" already contains an exception {oldValue}, replacing with {serializedException}.");
                return serializedException;
            });

        await Task.CompletedTask.ConfigureAwait(false);
    }

    /// <summary>
    /// Saves a workflow transmission entry.
    /// </summary>
    /// <param name="workflowRowId">Associated workflow row identifier.</param>
    /// <param name="transmissionId">Transmission id.</param>
    /// <param name="scheduleName">ScheduleName.</param>
    /// <param name="transmissionScheduleTime">TransmissionScheduleTime.</param>
    /// <param name="nonTransmissionReason">NonTransmissionReason.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns><see cref="Task"/>.</returns>
    public async Task SaveWorkflowTransmissionEntryAsync(long workflowRowId, TransmissionId transmissionId, string? scheduleName,
        string? transmissionScheduleTime, string? nonTransmissionReason, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        IDbDataParameter workflowRowIdParameter = await CreateParameterAsync(
                DataNames.Column.WorkflowRowId,
                workflowRowId, DbType.Int64, cancellationToken)
            .ConfigureAwait(false);
        IDbDataParameter transmissionIdParameter = await CreateParameterAsync(
                DataNames.Column.TransmissionId,
                transmissionId, cancellationToken)
            .ConfigureAwait(false);
        IDbDataParameter scheduleNameParameter = await CreateParameterAsync(
                DataNames.Column.ScheduleName,
                scheduleName, DbType.String, cancellationToken)
            .ConfigureAwait(false);
        IDbDataParameter transmissionScheduleTimeParameter = await CreateParameterAsync(
                DataNames.Column.ScheduleTime,
                transmissionScheduleTime, DbType.String, cancellationToken)
            .ConfigureAwait(false);
        IDbDataParameter nonTransmissionReasonParameter = await CreateParameterAsync(
                DataNames.Column.NonTransmissionReason,
                nonTransmissionReason, DbType.String, cancellationToken)
            .ConfigureAwait(false);

        IDbDataParameter[] values =
        [
            workflowRowIdParameter,
            transmissionIdParameter,
            scheduleNameParameter,
            transmissionScheduleTimeParameter,
            nonTransmissionReasonParameter
        ];

        _log.Trace($"Creating {transmissionId} for workflow {workflowRowId}");
        await _dataStore.CreateRecordByReferenceAsync(_workflowTransmission!, values, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Updates workflow transmission result of a transmission.
    /// </summary>
    /// <param name="workflowRowId">Associated workflow row identifier.</param>
    /// <param name="transmissionId">Transmission id.</param>
    /// <param name="scheduleName">ScheduleName.</param>
    /// <param name="transmissionScheduleTime">TransmissionScheduleTime.</param>
    /// <param name="nonTransmissionReason">NonTransmissionReason.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns><see cref="Task"/>.</returns>
    public async Task UpdateWorkflowTransmissionEntryAsync(long workflowRowId, TransmissionId transmissionId, string? scheduleName,
        string? transmissionScheduleTime, string? nonTransmissionReason, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // The row is matched on workflow row id, schedule name and schedule time together. Only
        // the transmission id and the non-transmission reason are changed.
        IDbDataParameter workflowRowIdColumn = await CreateParameterAsync(
            DataNames.Column.WorkflowRowId, workflowRowId, DbType.Int64, ct);
        IDbDataParameter scheduleNameColumn =
            await CreateParameterAsync(DataNames.Column.ScheduleName, scheduleName, DbType.String, ct);
        IDbDataParameter transmissionScheduleTimeColumn = await CreateParameterAsync(
            DataNames.Column.ScheduleTime, transmissionScheduleTime, DbType.String, ct);
        var parameters = new[] { workflowRowIdColumn, scheduleNameColumn, transmissionScheduleTimeColumn };

        IDbDataParameter transmissionIdColumn = await CreateParameterAsync(DataNames.Column.TransmissionId, transmissionId, cancellationToken).ConfigureAwait(false);
        IDbDataParameter nonTransmissionReasonColumn = await CreateParameterAsync(
            DataNames.Column.NonTransmissionReason, nonTransmissionReason, DbType.String, cancellationToken).ConfigureAwait(false);
        IDbDataParameter[] updateParams =
        [
            transmissionIdColumn,
            nonTransmissionReasonColumn
        ];

        _log.Trace($"Updating {transmissionId} for workflow {workflowRowId}");

        // Exactly one transmission row must match; zero or several matches are both reported as
        // not found.
        if (await _dataStore
                  .UpdateRecordByReferenceAsync(_workflowTransmission!, parameters, updateParams, cancellationToken)
                  .ConfigureAwait(false) != 1)
        {
            throw new InvalidOperationException("No workflow found to update..");
        }
    }

    /// <summary>
    /// Saves the lost workflow notification result.
    /// </summary>
    /// <param name="clientAppId">ClientAppId.</param>
    /// <param name="workflowId">WorkflowId.</param>
    /// <param name="cancellationToken">CancellationToken.</param>
    /// <returns>Task.</returns>
    public async Task<bool> SaveWorkflowMissedNotificationAsync(ClientAppId clientAppId, WorkflowId? workflowId, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        try
        {
            // workflowId is declared nullable, but it is passed on with the null-forgiving
            // operator; a missing workflow lands in the catch below and the method returns false.
            WorkflowRecord workflow = await GetWorkflowAsync(workflowId!, ct).ConfigureAwait(false);
            // Create a workflowRowIdColumn
            IDbDataParameter workflowRowIdColumn = await CreateParameterAsync(
                DataNames.Column.WorkflowRowId, workflow.RowId, DbType.Int64, cancellationToken).ConfigureAwait(false);
            IDbDataParameter clientAppIdColumn = await CreateParameterAsync(
                DataNames.Column.ClientAppId, clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false);
            List<(IDbDataParameter columnName, string condition)> parameters =
            [
                (workflowRowIdColumn, ValueComparisonOperator.Equals),
                (clientAppIdColumn, ValueComparisonOperator.Equals)
            ];
            _log.Trace($"Creating missed notifications for workflow row id {workflow.RowId} and clientAppId {clientAppId}");
            using DataSet result = await _dataStore
                .ReadRecordByReferenceAsync(_missedWorkflowNotifications!, parameters, CriteriaMatchOperator.All, cancellationToken).ConfigureAwait(false);

            DataTable? table = result.Tables[0];

            // A row is inserted only when no row exists yet for this workflow and client app, so
            // the table holds at most one missed notification per pair. The method returns true
            // only when it inserted a row.
            if (table?.Rows == null ||
                table.Rows.Count == 0 ||
                table.Rows[0] == null)
            {
                await _dataStore.CreateRecordByReferenceAsync(_missedWorkflowNotifications!,
                    parameters.Select(x => x.columnName), cancellationToken).ConfigureAwait(false);
                return true;
            }
        }
        catch (Exception ex)
        {
            _log.Error($"An exception occurred while saving missed notifications for workflow {workflowId}").Debug(ex);
        }

        return false;
    }

    /// <summary>
    /// Gets lost workflow notifications records.
    /// </summary>
    /// <param name="clientAppId">Client app id.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>List.</returns>
    public async Task<List<(WorkflowId workflowId, WorkflowStatus workFlowStatus)>> GetWorkflowMissedNotificationAsync(
        ClientAppId clientAppId, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // Create a clientAppIdColumn
        IDbDataParameter clientAppIdColumn = await CreateParameterAsync(
            DataNames.Column.ClientAppId, clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false);
        List<(IDbDataParameter columnName, string condition)> parameters =
        [
            (clientAppIdColumn, ValueComparisonOperator.Equals)
        ];

        _log.Trace($"Retrieving missed notifications for ClientAppId {clientAppId}");
        var missedNotifications = new List<(WorkflowId workflowId, WorkflowStatus status)>();
        try
        {
            using DataSet result = await _dataStore
                .ReadRecordByReferenceAsync(_missedWorkflowNotifications!, parameters, cancellationTokenSource: cancellationToken).ConfigureAwait(false);

            DataTable? table = result.Tables[0];

            if (table?.Rows == null ||
                table.Rows.Count == 0 ||
                table.Rows[0] == null)
            {
                return missedNotifications;
            }

            foreach (DataRow row in table.Rows)
            {
                List<(IDbDataParameter columnName, string condition)> workflowParameters =
                [
                    (await CreateParameterAsync("RowId",
                    row.Field<long>(DataNames.Column.WorkflowRowId), DbType.Int64, cancellationToken).ConfigureAwait(false), ValueComparisonOperator.Equals)
                ];

                using DataSet workflowSet = await _dataStore
                                              .ReadRecordByReferenceAsync(
                                                  _workflows!,
                                                  workflowParameters, cancellationTokenSource: ct)
                                              .ConfigureAwait(false);

                DataTable? workflowTable = workflowSet.Tables[0];

                if (workflowTable?.Rows == null ||
                    workflowTable.Rows.Count == 0 ||
                    workflowTable.Rows[0] == null)
                {
                    // A dangling reference throws here, which the catch below turns into a log
                    // entry. Notifications collected up to that point are still returned, and the
                    // rest are skipped.
                    throw new InvalidOperationException(
                        $"Workflow does not exist for row id {row.Field<long>(DataNames.Column.WorkflowRowId)}");
                }

                var workflowId = workflowTable.Rows[0].Field<string>(DataNames.Column.WorkflowId)!;
                WorkflowStatus? status = RetrieveStatusColumn(workflowTable.Rows[0]);

                missedNotifications.Add(
                    (new WorkflowId(workflowId), status!));
            }
        }
        catch (Exception ex)
        {
            _log.Error($"Error while retrieving missed Workflow notifications for clientAppId : {clientAppId}").Error(ex);
        }

        return missedNotifications;
    }

    /// <summary>
    /// Deletes lost workflow notification records.
    /// </summary>
    /// <param name="clientAppId">Client app id.</param>
    /// <param name="workflowId">WorkflowId.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Boolean.</returns>
    public async Task<bool> DeleteWorkflowMissedNotificationAsync(ClientAppId clientAppId, WorkflowId workflowId, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        WorkflowRecord workflow;
        try
        {
            workflow = await GetWorkflowAsync(workflowId, ct).ConfigureAwait(false);
        }
        catch (InvalidOperationException ex)
        {
            // A missing workflow returns false before anything is deleted, so notification rows
            // for that workflow are left in place.
            _log.Error($"Workflow {workflowId} does not exist, we will delete the missed notifications for that workflow.").Error(ex);
            return false;
        }

        // Create a workflowRowIdColumn
        IDbDataParameter rowIdColumn = await CreateParameterAsync(
            DataNames.Column.WorkflowRowId, workflow.RowId, DbType.Int64, cancellationToken).ConfigureAwait(false);
        IDbDataParameter clientAppIdColumn = await CreateParameterAsync(
            DataNames.Column.ClientAppId, clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false);
        List<IDbDataParameter> parameters =
        [
            rowIdColumn,
            clientAppIdColumn
        ];
        _log.Trace($"Creating missed notifications for workflow row id {workflow.RowId} and clientAppId {clientAppId}");
        IDbDataParameter clientAppIdParameter = await CreateParameterAsync(
            DataNames.Column.ClientAppId, clientAppId, ct).ConfigureAwait(false);
        string criteria = ValueComparisonOperator.Equals;
        // The delete matches the client app id plus both columns in the list, and all criteria
        // must hold. It returns true when at least one row was removed.
        return await _dataStore.DeleteRecordByReferenceAsync(_missedWorkflowNotifications!, clientAppIdParameter, ValueComparisonOperator.Equals,
            parameters, criteria, CriteriaMatchOperator.All, ct).ConfigureAwait(false) > 0;
    }

    /// <summary>
    /// Gets information about the specified agent plugin.
    /// </summary>
    /// <returns>The information as an <see cref="AgentPluginInfo"/>.</returns>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return new AgentPluginInfo
        {
            PluginName = Name,
            PluginGuid = Torritix.TechHub.Common.PluginInformation.Workflow.DataManager.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };
    }

    /// <summary>
    /// Handle any custom start processing
    /// </summary>
    public void OnStartPlugin()
    {
        using IDisposable _ = DebugEx.TraceEntryAndExit();
    }

    /// <summary>
    /// Handle any custom stop / termination processing
    /// </summary>
    public void OnStopPlugin()
    {
        using IDisposable _ = DebugEx.TraceEntryAndExit();
    }

    /// <summary>
    /// Periodic cleanup of obsolete entries. This gets called on it's own thread.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <remarks>This method overrides the base class virtual method.</remarks>
    protected override async Task PeriodicCleanupAsync(CancellationToken cancellationToken)
    {
        _log.Trace($@"PeriodicCleanupAsync from {nameof(WorkflowDataManager)}.");

        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;

        // Wait until the plugin has started, retrying while it is not ready
        async Task WaitUntilReadyAsync(CancellationToken cancellationToken)
        {
            // WaitForStartAsync is retried on every DtpException with no delay. Only cancellation
            // of ct or a different exception type ends the loop without start.
            while (true)
            {
                try
                {
                    await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
                }
                catch (DtpException ex)
                {
                    _log.Info($"{nameof(WorkflowDataManager)} not ready for cleanup: {ex}");
                    continue;
                }

                break;
            }
        }

        await WaitUntilReadyAsync(ct).ConfigureAwait(false);

        // Get time stamp used for cleaning
        DateTimeOffset retentionDt = DateTimeOffset.UtcNow.Subtract(await GetRetentionDurationAsync().ConfigureAwait(false));

        // Remove old entries, catching exceptions to ensure we don't leave table reference locked
        try
        {
            // Remove all the expired time sample entries from the tables
            await RemoveExpiredEntriesAsync(retentionDt, ct).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log.Error($@"{nameof(PeriodicCleanupAsync)} failed").Debug(ex);
        }
    }

    /// <summary>
    /// Retrieves the client endpoint resource entry retention duration (aka earliest date).
    /// </summary>
    /// <returns>Retention duration.</returns>
    public ValueTask<TimeSpan> GetRetentionDurationAsync()
    {
        return new ValueTask<TimeSpan>(_retentionDuration);
    }

    /// <summary>
    /// Cancellation token.
    /// </summary>
    private readonly CancellationTokenSource _pluginConditionCancellation = new();

    /// <summary>
    /// Parses the status column from a datafrom
    /// </summary>
    /// <param name="row">Datarow to parse</param>
    /// <returns>Status of the workflow</returns>
    private WorkflowStatus? RetrieveStatusColumn(DataRow row) => (WorkflowStatus?)JsonConvert.DeserializeObject(
        row.Field<string>(DataNames.Column.Status)!,
        new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });

    /// <summary>
    /// Deserializes an exception.
    /// </summary>
    /// <param name="json">JSON serialized description.</param>
    /// <returns>The exception.</returns>
    private Exception DeserializeException(string json)
    {
        return (Exception)JsonConvert.DeserializeObject(
            json,
            new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All })!;
    }

    /// <summary>
    /// Creates the workflow record based on the columns
    /// </summary>
    /// <param name="row">Database row containing required data</param>
    /// <param name="ct">cancellation token</param>
    /// <returns>Workflow record created</returns>
    private async Task<WorkflowRecord> CreateWorkflowRecordAsync(DataRow row, CancellationToken ct)
    {
        WorkflowId workflowId = new WorkflowId(row.Field<string>(DataNames.Column.WorkflowId)!);
        ClientAppId clientAppId = new ClientAppId(row.Field<string>(DataNames.Column.ClientAppId)!);
        string json = row.Field<string>(DataNames.Column.Json)!;
        WorkflowStatus? status = RetrieveStatusColumn(row);
        DateTimeOffset timestamp = await _dataStore
                                         .ParseDateTimeDbFormatAsync(row.Field<string>(DataNames.Column.CreationTime)!, ct)
                                         .ConfigureAwait(false);
        DateTimeOffset completionTimestamp = await _dataStore
                                                   .ParseDateTimeDbFormatAsync(row.Field<string>(DataNames.Column.CompletionTime)!, ct)
                                                   .ConfigureAwait(false);
        string clientAppName = row.Field<string>(DataNames.Column.ClientAppName)!;
        string clientAppVersion = row.Field<string>(DataNames.Column.ClientAppVersion)!;

        return new WorkflowRecord(
            workflowId,
            clientAppId,
            json,
            status,
            timestamp,
            completionTimestamp,
            row.Field<long>(DataNames.Column.Id),
            ClientAppName: clientAppName,
            ClientAppVersion: clientAppVersion);
    }

    /// <summary>
    /// Removes database entries that have expired based on the time stamp.
    /// </summary>
    /// <param name="expiryDto">Entries older than this are removed.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    private async Task RemoveExpiredEntriesAsync(DateTimeOffset expiryDto, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // Construct a query to find samples that expired
        List<(IDbDataParameter columnName, string condition)> subQuery = [
            (await CreateParameterAsync(
                DataNames.Column.CompletionTime,
                expiryDto, ct).ConfigureAwait(false), ValueComparisonOperator.LessThanOrEqual)];
        using DataSet result = await _dataStore
                                    .ReadRecordByReferenceAsync(_workflows!, subQuery, cancellationTokenSource: ct)
                                    .ConfigureAwait(false);

        // Test if there are any expired samples
        if (result?.Tables?.Count is null or 0 ||
            result!.Tables[0].AsEnumerable() is not { } values)
        {
            _log.Trace($@"{nameof(RemoveExpiredEntriesAsync)}: No expired entries found.");
            return;
        }

        _log.Trace($@"{nameof(RemoveExpiredEntriesAsync)}: found {values.Count()} expired entries.");

        // Iterate through all the expired entries and delete each one
        foreach (var workflow in values)
        {
            // Get the unique identifiers
            var id = workflow.GetIntegerField(DataNames.Column.Id);
            WorkflowId workflowId = new WorkflowId(workflow.Field<string>(DataNames.Column.WorkflowId)!);
            DateTimeOffset timestamp = await _dataStore
                                             .ParseDateTimeDbFormatAsync(workflow.Field<string>(DataNames.Column.CompletionTime)!, ct)
                                             .ConfigureAwait(false);

            // Workflows that have not completed still hold the creation default and are kept
            if (timestamp == DateTimeOffset.MinValue)
            {
                continue;
            }

            try
            {
                // Child tables are keyed by the workflow row id. They are cleared before the
                // workflow row itself, so no child row is left pointing at a deleted workflow.
                IDbDataParameter idParameter = await CreateParameterAsync(
                                                                          DataNames.Column.WorkflowRowId, id,
                                                                          DbType.Int64, ct).ConfigureAwait(false);

                await DeleteFromTable(_workflowInstrumentationResults!, idParameter, ct).ConfigureAwait(false);
                async Task DeleteFromTable(RegisteredObject tableRef, IDbDataParameter parameter, CancellationToken cancellationToken)
                {
                    // Each child-table delete catches its own failure, so one failing table does
                    // not stop the others or the final delete of the workflow row.
                    try
                    {
                        await _dataStore.DeleteRecordByReferenceAsync(tableRef,
                            parameter, ValueComparisonOperator.Equals, cancellationTokenSource: ct).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _log.Warning(ex, $"Failed to remove expired entry {id}");
                    }
                }
                await DeleteFromTable(_workflowAlertsResults!, idParameter, ct).ConfigureAwait(false);

                await DeleteFromTable(_workflowAnalysisResults!, idParameter, ct).ConfigureAwait(false);

                await DeleteFromTable(_workflowExceptions!, idParameter, ct).ConfigureAwait(false);

                await DeleteFromTable(_workflowTransmission!, idParameter, ct).ConfigureAwait(false);

                await DeleteFromTable(_missedWorkflowNotifications!, idParameter, ct).ConfigureAwait(false);

                await DeleteWorkflowAsync(workflowId, ct).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.Warning(ex, $"Failed to remove expired entry {id}");
            }
        }
    }

    /// <summary>
    /// Ensures that any incomplete Workflows left over from a previous process run are set to Failed.
    /// This is done before any calls are processed so that calls to GetWorkflow will be the correct status.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>Task.</returns>
    private async Task FailIncompleteWorkflowsAsync(CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        try
        {
            // Update all indications of workflow operations set to Failed.
            var updateParams = new IDbDataParameter[]
            {
                await CreateParameterAsync(DataNames.Column.Status,
                    new WorkflowFailedStatus("Process restarted before finishing.").ToJson(), ct).ConfigureAwait(false),
                await CreateParameterAsync(DataNames.Column.CompletionTime,
                    DateTimeOffset.UtcNow, ct).ConfigureAwait(false),
            };

            int failedCount = 0; 
            // Any workflow still in one of these in-progress states at startup cannot be finished
            // by this process, so it is switched to Failed. Matching is done on the exact
            // serialized status JSON, so a state that serializes differently will not be caught.
            foreach (var workflowStatus in new WorkflowStatus[]
                     {
                         new WorkflowPendingStatus(), new WorkflowRunningStatus(), new WorkflowConfiguringStatus(),
                         new WorkflowRetrieveStatus(), new WorkflowTransmittingOnDatasetReadyStatus()
                     })
            {
                 failedCount +=await _dataStore.UpdateRecordByReferenceAsync(_workflows!,
                     await CreateParameterAsync(DataNames.Column.Status, workflowStatus.ToJson(), DbType.String, ct).ConfigureAwait(false),
                    updateParams, ct).ConfigureAwait(false);
            }

            _log.Info($"{nameof(FailIncompleteWorkflowsAsync)}: {failedCount} workflows were set to failed.");
        }
        catch (Exception ex)
        {
            _log.Error(ex, $"{nameof(FailIncompleteWorkflowsAsync)} failed with exception.");
        }
    }

    /// <summary>
    /// Gets the transmission entries for a workflow.
    /// </summary>
    /// <param name="workflowRowId">WorkflowRowId.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Transmission results for a given workflow.</returns>
    public async Task<IReadOnlyList<WorkflowTransmissionEntry>> GetWorkflowTransmissionEntriesAsync(long workflowRowId,
        CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        IDbDataParameter workflowRowIdParameter = await CreateParameterAsync(
            DataNames.Column.WorkflowRowId, workflowRowId, DbType.Int64, ct).ConfigureAwait(false);

        var workflowIdQuery = (workflowRowIdParameter, ValueComparisonOperator.Equals);
        List<(IDbDataParameter columnName, string condition)> query = [workflowIdQuery];

        // Retrieve all transmission entries of the workflow
        using DataSet result =
            await _dataStore.ReadRecordByReferenceAsync(_workflowTransmission!, query, CriteriaMatchOperator.All,
            ct).ConfigureAwait(false);

        List<WorkflowTransmissionEntry> returnList = [];

        if (result.Tables[0]?.Rows is { } rows)
        {
            foreach (DataRow row in rows.Cast<DataRow>())
            {
                string? transmissionIdStr = row.Field<string>(DataNames.Column.TransmissionId);
                string? scheduleName = row.Field<string>(DataNames.Column.ScheduleName);
                string? scheduleTime = row.Field<string>(DataNames.Column.ScheduleTime);
                string? nonTransmissionReason = row.Field<string>(DataNames.Column.NonTransmissionReason);

                // Rows that lack a schedule name or schedule time are skipped, not returned with
                // missing values.
                if (scheduleName is not null && scheduleTime is not null)
                {
                    returnList.Add(
                        new WorkflowTransmissionEntry(
                            new TransmissionId(transmissionIdStr), scheduleName, scheduleTime, nonTransmissionReason));
                }
            }
        }

        return returnList;
    }

    #region Data members
    /// <summary>
    /// Flag to determine if the data manager lost connection to it's managed data store.
    /// </summary>
    private bool _didLoseDataManagerConnection;

    /// <summary>
    /// True if this plugin module is initialized
    /// </summary>
    private bool _initialized;

    /// <summary>
    /// Flag indicating if this object instance has been disposed.
    /// </summary>
    private bool _disposed;

    private RegisteredObject? _workflows;
    private RegisteredObject? _workflowInstrumentationResults;
    private RegisteredObject? _workflowAnalysisResults;
    private RegisteredObject? _workflowAlertsResults;
    private RegisteredObject? _workflowExceptions;
    private RegisteredObject? _workflowTransmission;
    private RegisteredObject? _missedWorkflowNotifications;

    /// <summary>
    /// List of client apps this plugin makes contract API calls to.
    /// </summary>
    private readonly List<ClientApplication> _knownApplications = ApplicationContracts.KnownApplications.Concat([
        new ClientApplication(new ClientAppId("{7153E2D7-BB0D-4771-B88D-3661AB18DE25}"), "RENLABEXUtil")
    ]).ToList();

    /// <summary>
    /// Async serialized access.
    /// </summary>
    private readonly AsyncSpinLock _asyncSpinLock = new();

    /// <summary>
    /// Workflow data manager unique table names
    /// </summary>
    private const string WorkflowTableName = "Workflows";
    private const string WorkflowInstrumentationTableName = "WorkflowInstrumentationResults";
    private const string WorkflowAnalysisTableName = "WorkflowAnalysisResults";
    private const string WorkflowAlertTableName = "WorkflowAlertResults";
    private const string WorkflowExceptionsTableName = "WorkflowExceptions";
    private const string WorkflowTransmissionTableName = "WorkflowTransmission";
    private const string WorkflowMissiedNotificationTableName = "MissedWorkflowNotications";
    /// <summary>
    /// Keeps track of the current workflow results
    /// Key: Workflow row identifier
    /// Value: Individual results associated with the workflow for data types
    /// </summary>
    private ConcurrentDictionary<long, WorkflowResults> _workflowResults = new();

    /// <summary>
    /// How long workflow entries are kept before they are removed.
    /// </summary>
    private readonly TimeSpan _retentionDuration = TimeSpan.FromDays(60);

    /// <summary>
    /// Workflow results for a given workflow
    /// </summary>
    /// <param name="InstrumentationResults">Test instrumentation results</param>
    /// <param name="AnalysisResults">Test analysis results</param>
    /// <param name="AlertResults">Test alert results</param>
    /// <param name="Exceptions">Test exceptions</param>
    private record WorkflowResults(
        ConcurrentDictionary<DatatypeId, HashSet<long>> InstrumentationResults,
        ConcurrentDictionary<DatatypeId, HashSet<long>> AnalysisResults,
        ConcurrentDictionary<DatatypeId, HashSet<long>> AlertResults,
        ConcurrentDictionary<DatatypeId, string> Exceptions)
    {
        public WorkflowResults() : this(
            new ConcurrentDictionary<DatatypeId, HashSet<long>>(),
            new ConcurrentDictionary<DatatypeId, HashSet<long>>(),
            new ConcurrentDictionary<DatatypeId, HashSet<long>>(),
            new ConcurrentDictionary<DatatypeId, string>())
        { }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// This method is called when the base plugin has completed initialization
    /// </summary>
    /// <param name="state">Initialization state.</param>
    private void OnBaseInitialized(InitializationState state)
    {
        if (state != InitializationState.Initialized)
        {
            return;
        }

        // Only the Initialized state gets this far, so the flag is only ever set to true.
        _baseInitialized = state == InitializationState.Initialized;

        Task.Run(async () =>
        {
            try
            {
                // Listen to data store plugin conditions
                if (_dataStore is IFrameworkPluginConditionNotification notification)
                {
                    // Monitor plugin condition important to this plugin
                    await DataStorePluginConditionChangeHandlerAsync().ConfigureAwait(false);
                    notification.PluginConditionChangeHandler += OnDataManagerPluginConditionChange;
                }

                // Create tables
                await CreateTablesAsync(_tokenSource.Token).ConfigureAwait(false);

                // Add known apps as needed
                await AddKnownAppsAsync(_knownApplications, _tokenSource.Token).ConfigureAwait(false);

                // Mark unfinished workflows from a previous run as failed
                await FailIncompleteWorkflowsAsync(_tokenSource.Token).ConfigureAwait(false);

                // Mark complete
                _initialized = true;

                // The signalling only happens when all of the conditions
                // are signaled to the listener appropriately, the conditions 
                // may be signaled before all the components of this plugin are 
                // fully initialized.  The initialization signal is defered until 
                // the system determines that all conditions are signaled and
                // this can happen after SignalInitialization() is called from this
                // plugin.  
                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }
            }
            catch (Exception ex)
            {
                _log.Error($"An exception occurred while initializing {nameof(WorkflowDataManager)}").Debug(ex);
            }
        });
    }

    /// <summary>
    /// Async handler for data store plugin condition changes.
    /// </summary>
    private async Task DataStorePluginConditionChangeHandlerAsync()
    {
        var cancellationToken = _pluginConditionCancellation.Token;

        // The condition is read before the lock is taken, so overlapping calls may act on
        // conditions that were read in a different order.
        var dataManagerPluginCondition = await (_dataStore as IFrameworkPluginConditionNotification)?.CurrentConditionAsync()!;
        // Ensure asynchronous serialized access to this method
        using var _ = await _asyncSpinLock.SpinAsync(TimeSpan.FromSeconds(30), cancellationToken).ConfigureAwait(false);

        // Do we have a plugin condition error
        if (dataManagerPluginCondition is PluginErrorCondition)
        {
            // Log a message because notification unpredictably occurs before timeout error is set.
            _log?.Info($"{nameof(DataStorePluginConditionChangeHandlerAsync)} - Plugin is in an error condition");

            // After an error, the next running condition rebuilds the table references, because
            // the earlier ones may no longer be valid.
            _didLoseDataManagerConnection = true;
        }
        // Or did we just come out of an error condition
        else if (dataManagerPluginCondition is PluginRunningCondition)
        {
            _log?.Info($"{nameof(DataStorePluginConditionChangeHandlerAsync)} - Plugin is in a running condition, recreating tables if needed...");

            if (_didLoseDataManagerConnection)
            {
                // Recreate the tables
                await CreateTablesAsync(cancellationToken).ConfigureAwait(false);
                _didLoseDataManagerConnection = false;
            }
        }
    }

    /// <summary>
    /// Handles condition changes from the configured data store plugin.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event information.</param>
    private void OnDataManagerPluginConditionChange(object? sender, EventArgs e)
    {
        // The task is not awaited, and any exception from the handler is not observed here.
        DataStorePluginConditionChangeHandlerAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Create database table(s) as needed.
    /// </summary>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns><see cref="Task"/></returns>
    private async Task CreateTablesAsync(CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // create table(s)
        ct.ThrowIfCancellationRequested();
        // The Workflows table is created first because the other tables refer to its row ids.
        await CreateWorkflowsTableAsync(ct).ConfigureAwait(false);

        await CreateWorkflowInstrumentationResultsTableAsync(ct).ConfigureAwait(false);
        await CreateWorkflowAnalysisResultsTableAsync(ct).ConfigureAwait(false);
        await CreateWorkflowAlertResultsTableAsync(ct).ConfigureAwait(false);
        await CreateWorkflowExceptionsTableAsync(ct).ConfigureAwait(false);
        await CreateWorkflowTransmissionTableAsync(ct).ConfigureAwait(false);
        await CreateMissedWorkflowNotificationsTableAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Create a database table, if it's not already created, to contain all workflow entires.
    /// </summary>
    /// <param name="cancellationToken"><see cref="CancellationToken"/>.</param>
    /// <returns>Task.</returns>
    private async Task CreateWorkflowsTableAsync(CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        using var _ = DebugEx.TraceEntryAndExit();

        // Define the table layout
        ColumnInfo[] columns =
        [
            // Starts at 1 and increments with each item
            new (DataNames.Column.Id, typeof(long), ColumnConstraint.PrimaryKeyAutoIncrement),
            new (DataNames.Column.WorkflowId, typeof(Guid), ColumnConstraint.Unique),
            new (DataNames.Column.ClientAppId, typeof(Guid), ColumnConstraint.NotNull),
            new (DataNames.Column.Json, typeof(string), ColumnConstraint.NotNull),
            new (DataNames.Column.Status, typeof(string), ColumnConstraint.NotNull),
            new (DataNames.Column.CreationTime, typeof(DateTimeOffset), ColumnConstraint.NotNull),
            new (DataNames.Column.CompletionTime, typeof(DateTimeOffset)), 
            new (DataNames.Column.ModificationTime, typeof(DateTimeOffset)),
            new(DataNames.Column.ClientWorkflowId, typeof(Guid), ColumnConstraint.NotNull),
            new(DataNames.Column.Version, typeof(string), ColumnConstraint.NotNull),
            new(DataNames.Column.ClientAppName, typeof(string), ColumnConstraint.None),
            new(DataNames.Column.ClientAppVersion, typeof(string), ColumnConstraint.None)
        ];

        RegisteredObject table =
            await _dataStore.CreateTableReferenceAsync(WorkflowTableName,
                                                       new VersionInfo(1, 0, 0, 1),
                                                       columns,
                                                       CreationDisposition.CreateIfNeeded,
                                                       ct).ConfigureAwait(false);

        // Assign register table handle
        _workflows = table;

        // Add WorkflowId index fields and uniqueness
        IDbDataParameter[] workflowIdParameters =
        [
            await CreateParameterAsync(DataNames.Column.WorkflowId, null, DbType.Guid, ct).ConfigureAwait(false)
        ];
        // The unique index on WorkflowId is what allows UpdateWorkflowAsync to require exactly one
        // matched row. Ignore lets a repeated create go ahead when the index already exists.
        await _dataStore.AddIndexByReferenceAsync(
                                                  _workflows,
                                                  workflowIdParameters,
                                                  UniqueIndexBehavior.Ignore, ct)
                        .ConfigureAwait(false);
    }

    /// <summary>
    /// Creates the workflow instrumentation results table
    /// </summary>
    /// <param name="cancellationToken">cancellation token</param>
    /// <returns>Task.</returns>
    private async Task CreateWorkflowInstrumentationResultsTableAsync(CancellationToken cancellationToken)
    {
        RegisteredObject tableReference = await CreateWorkflowResultsTableAsync(WorkflowInstrumentationTableName, cancellationToken)
                                               .ConfigureAwait(false);

        // Assign register table handle
        _workflowInstrumentationResults = tableReference;
    }

    /// <summary>
    /// Creates the workflow analysis results table
    /// </summary>
    /// <param name="cancellationToken">cancellation token</param>
    /// <returns>Task.</returns>
    private async Task CreateWorkflowAnalysisResultsTableAsync(CancellationToken cancellationToken)
    {
        RegisteredObject tableReference = await CreateWorkflowResultsTableAsync(WorkflowAnalysisTableName, cancellationToken)
                                               .ConfigureAwait(false);

        // Assign register table handle
        _workflowAnalysisResults = tableReference;
    }

    /// <summary>
    /// Creates the workflow alert results table
    /// </summary>
    /// <param name="cancellationToken">cancellation token</param>
    /// <returns>Task.</returns>
    private async Task CreateWorkflowAlertResultsTableAsync(CancellationToken cancellationToken)
    {
        RegisteredObject tableReference = await CreateWorkflowResultsTableAsync(WorkflowAlertTableName, cancellationToken)
                                               .ConfigureAwait(false);

        // Assign register table handle
        _workflowAlertsResults = tableReference;
    }

    /// <summary>
    /// Creates the workflow exceptions table
    /// </summary>
    /// <param name="cancellationToken">cancellation token</param>
    /// <returns>Task.</returns>
    private async Task CreateWorkflowExceptionsTableAsync(CancellationToken cancellationToken)
    {
        RegisteredObject tableReference = await CreateWorkflowExceptionsTableAsync(WorkflowExceptionsTableName, cancellationToken)
                                               .ConfigureAwait(false);

        // Assign register table handle
        _workflowExceptions = tableReference;
    }

    /// <summary>
    /// Creates the workflow transmission table.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Task.</returns>
    private async Task CreateWorkflowTransmissionTableAsync(CancellationToken cancellationToken)
    {
        RegisteredObject tableReference =
            await CreateWorkflowTransmissionTableAsync(WorkflowTransmissionTableName, cancellationToken).ConfigureAwait(false);

        _workflowTransmission = tableReference;
    }

    /// <summary>
    /// Creates the workflow transmission table.
    /// </summary>
    /// <param name="workflowTransmissionTableName">TransmissionTable name.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Task.</returns>
    private async Task<RegisteredObject> CreateWorkflowTransmissionTableAsync(string workflowTransmissionTableName, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // Define the table layout
        ColumnInfo[] columns =
        [
            new ColumnInfo(DataNames.Column.WorkflowRowId, typeof(long), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.TransmissionId, typeof(Guid), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.ScheduleName, typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.ScheduleTime, typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.NonTransmissionReason, typeof(string), ColumnConstraint.NotNull)
        ];

        RegisteredObject tableReference =
            await _dataStore.CreateTableReferenceAsync(
                                                        workflowTransmissionTableName,
                                                        new VersionInfo(1, 0, 0, 1),
                                                        columns,
                                                        CreationDisposition.CreateIfNeeded,
                                                        ct).ConfigureAwait(false);

        return tableReference;
    }

    /// <summary>
    /// Creates the missed workflow notifications table.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Task.</returns>
    private async Task CreateMissedWorkflowNotificationsTableAsync(CancellationToken cancellationToken)
    {
        RegisteredObject tableReference =
            await CreateMissedWorkflowNotificationsTableAsync(WorkflowMissiedNotificationTableName, cancellationToken).ConfigureAwait(false);

        _missedWorkflowNotifications = tableReference;
    }

    /// <summary>
    /// Creates the missed workflow notifications table.
    /// </summary>
    /// <param name="workflowMissedNotificationTableName">Missed notifications table name.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Task.</returns>
    private async Task<RegisteredObject> CreateMissedWorkflowNotificationsTableAsync(string workflowMissedNotificationTableName, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        ColumnInfo[] columns =
        [
            new ColumnInfo(DataNames.Column.WorkflowRowId, typeof(long), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.ClientAppId, typeof(Guid), ColumnConstraint.NotNull)
        ];

        RegisteredObject tableReference =
            await _dataStore.CreateTableReferenceAsync(
                    workflowMissedNotificationTableName,
                    new VersionInfo(1, 0, 0, 1),
                    columns,
                    CreationDisposition.CreateIfNeeded,
                    ct).ConfigureAwait(false);

        return tableReference;
    }

    /// <summary>
    /// Creates the workflow results table
    /// </summary>
    /// <param name="tableName">Table name to create</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns><see cref="RegisteredObject"/>.</returns>
    private async Task<RegisteredObject> CreateWorkflowResultsTableAsync(string tableName, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // Define the table layout
        ColumnInfo[] columns =
        [
            new ColumnInfo(DataNames.Column.WorkflowRowId, typeof(long), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.ResultRowId, typeof(long), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.DatatypeId, typeof(Guid), ColumnConstraint.NotNull)
        ];

        RegisteredObject tableReference =
            await _dataStore.CreateTableReferenceAsync(tableName, new VersionInfo(0, 0, 0, 1),
                                                       columns, CreationDisposition.CreateIfNeeded, ct)
                            .ConfigureAwait(false);

        return tableReference;
    }

    /// <summary>
    /// Creates the workflow exceptions table
    /// </summary>
    /// <param name="tableName">Table name to create</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns><see cref="RegisteredObject"/>.</returns>
    private async Task<RegisteredObject> CreateWorkflowExceptionsTableAsync(string tableName, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // Define the table layout
        ColumnInfo[] columns =
        [
            new ColumnInfo(DataNames.Column.WorkflowRowId, typeof(long), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.Exception, typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo(DataNames.Column.DatatypeId, typeof(Guid), ColumnConstraint.NotNull)
        ];

        RegisteredObject tableReference =
            await _dataStore
                  .CreateTableReferenceAsync(tableName,
                                             new VersionInfo(0, 0, 0, 1),
                                             columns,
                                             CreationDisposition.CreateIfNeeded, ct)
                  .ConfigureAwait(false);

        return tableReference;
    }

    /// <summary>
    /// Saves created row identifiers for a given workflow and data type.
    /// </summary>
    /// <param name="workflowRowId">Workflow row identifier.</param>
    /// <param name="rowIds">Identifiers to save.</param>
    /// <param name="datatypeId">Datatype identifier to save.</param>
    /// <param name="getResultsDictionary">Get the type of result dictionary to save to.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    private async Task SaveRequestedResultsAsync(long workflowRowId, IEnumerable<long> rowIds, DatatypeId datatypeId,
        Func<WorkflowResults, ConcurrentDictionary<DatatypeId, HashSet<long>>> getResultsDictionary, CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        if (workflowRowId <= 0)
        {
            throw new InvalidOperationException($"Invalid {nameof(workflowRowId)}  ({workflowRowId})");
        }

        if (!_workflowResults.TryGetValue(workflowRowId, out WorkflowResults? workflowResult))
        {
            throw new InvalidOperationException($"No Workflow Result found for {workflowRowId}");
        }

        // The first save for a datatype stores a fresh set. Later saves merge into the existing
        // set, and a duplicate row id is logged but not added twice.
        getResultsDictionary(workflowResult)
            .AddOrUpdate(datatypeId, rowIds.ToHashSet(),
                         (key, oldValue) =>
                         {
                             foreach (long rowId in rowIds)
                             {
                                 if (!oldValue.Add(rowId))
                                 {
                                     // Log debug message
                                     _log.Debug(
                                         $@"Datatype ""{datatypeId}"" already contains has row {rowId} added.");
                                 }
                             }

                             return oldValue;
                         });

        await Task.CompletedTask.ConfigureAwait(false);
    }

    /// <summary>
    /// Gets the results of the given type for a data type being executed.
    /// </summary>
    /// <param name="workflowRowId">Workflow row identifier.</param>
    /// <param name="datatypeIds">Datatype identifiers.</param>
    /// <param name="resultsTable">Registered results table.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Datatype identifiers with their result row identifiers or exceptions.</returns>
    /// <exception cref="InvalidOperationException">Thrown if the <paramref name="workflowRowId"/> is invalid.</exception>
    private async IAsyncEnumerable<
        (DatatypeId datatypeId, long? rowId, Exception? exception)>
        GetRequestedDatatypesAsync(long workflowRowId, IEnumerable<DatatypeId>? datatypeIds,
                                   RegisteredObject resultsTable,
                                   [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using CancellationTokenSource cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;

        if (workflowRowId <= 0)
        {
            throw new InvalidOperationException($"Invalid {workflowRowId} {nameof(workflowRowId)}");
        }

        bool hasDatatypes = datatypeIds is not null;

        // Duplicates are rejected because each requested id runs its own query, and a repeated id
        // would yield the same rows twice.
        if (hasDatatypes &&
            datatypeIds!.Count() != datatypeIds!.Distinct().Count())
        {
            throw new ArgumentException("Duplicate datatype identifiers", nameof(datatypeIds));
        }

        var workflowRowIdParameter = await CreateParameterAsync(DataNames.Column.WorkflowRowId, workflowRowId,
            DbType.Int64,
            ct).ConfigureAwait(false);


        List<(IDbDataParameter columnName, string condition)> query =
        [
            (workflowRowIdParameter, ValueComparisonOperator.Equals)
        ];

        // Retrieve all requested datatype identifiers?
        if (!hasDatatypes)
        {
            using DataSet resultSet = await _dataStore.ReadRecordByReferenceAsync(resultsTable, query,
                cancellationTokenSource: ct).ConfigureAwait(false);

            if (resultSet.Tables[0]?.Rows is { Count: > 0 } rows)
            {
                foreach (DataRow row in rows.Cast<DataRow>())
                {
                    DatatypeId datatypeId = new (row.Field<string>(DataNames.Column.DatatypeId)!);
                    long resultRowId = row.GetIntegerField(DataNames.Column.ResultRowId);
                    yield return (datatypeId, resultRowId, null);
                }
            }

            // Get all exceptions
            using DataSet exceptionSet =
                await _dataStore.ReadRecordByReferenceAsync(_workflowExceptions!, query, cancellationTokenSource: ct).ConfigureAwait(false);

            // Scan results and return datatype and exception
            if (exceptionSet.Tables[0]?.Rows is { Count: > 0 } exceptionRows)
            {
                foreach (DataRow row in exceptionRows.Cast<DataRow>())
                {
                    // Get the datatype
                    DatatypeId datatypeId = new DatatypeId(row.Field<string>(DataNames.Column.DatatypeId)!);

                    // Get the json encoded exception and deserialize it
                    Exception exception = DeserializeException(row.Field<string>(DataNames.Column.Exception)!);

                    yield return (datatypeId, null, exception);
                }
            }
        }

        // Return the specific datatypes requested
        else
        {
            // One parameter object is reused for every datatype, with its Value replaced on each
            // pass.
            var datatypeParameter = await CreateParameterAsync(DataNames.Column.DatatypeId, null, DbType.Guid, ct).ConfigureAwait(false);
            foreach (DatatypeId datatypeId in datatypeIds!)
            {
                datatypeParameter.Value = datatypeId;

                using DataSet resultSet = await _dataStore.ReadRecordByReferenceAsync(
                    resultsTable,
                    query.Concat([
                        (datatypeParameter, ValueComparisonOperator.Equals)
                        ]), CriteriaMatchOperator.All, ct).ConfigureAwait(false);

                // Result rows take priority. The exceptions table is checked only when a datatype
                // has no results, and if neither exists a DtpNoMoreItemsException is yielded in
                // place of a row.
                if (resultSet.Tables[0]?.Rows is not { Count: > 0 } rows)
                {
                    // Check for exceptions.
                    using DataSet exceptionSet = await _dataStore.ReadRecordByReferenceAsync(_workflowExceptions!, query.Concat([
                        (datatypeParameter, ValueComparisonOperator.Equals)
                    ]), CriteriaMatchOperator.All, ct).ConfigureAwait(false);

                    // Get the results
                    if (exceptionSet.Tables[0] is not { Rows.Count: > 0 } exceptionTable)
                    {
                        yield return (datatypeId, null, new DtpNoMoreItemsException($"No data found for {datatypeId}"));
                        continue;
                    }

                    // Get the single exception
                    string? serializedException = exceptionTable.Rows.Cast<DataRow>().Single()
                                                       .Field<string>(DataNames.Column.Exception);

                    // Make sure parameter is valid
                    if (string.IsNullOrWhiteSpace(serializedException))
                    {
                        yield return (datatypeId, null,
                            new DtpNoMoreItemsException($"No data found for {datatypeId}"));
                        continue;
                    }

                    // Deserialize the exception
                    Exception exception = DeserializeException(serializedException);
                    yield return (datatypeId, null, exception);
                    continue;
                }

                foreach (DataRow row in rows.Cast<DataRow>())
                {
                    yield return (datatypeId, row.GetIntegerField(DataNames.Column.ResultRowId), null);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Releases the resources held by this instance.
    /// </summary>
    /// <param name="disposing">True when called from <see cref="IDisposable.Dispose"/>.</param>
    protected override void Dispose(bool disposing)
    {
        // The base class is disposed before the repeat-call check, so it is also called again on a
        // second Dispose.
        base.Dispose(disposing);

        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
            _pluginConditionCancellation.Cancel();
            _pluginConditionCancellation.Dispose();
        }

        _disposed = true;
    }
}
