/*
 * Serves the query side of the workflow manager. It looks up stored workflow records, decides
 * whether a workflow is still active, builds or sends transmission data for named schedules,
 * streams collection, analysis and alert datatype ids and items, and reports per-schedule
 * transmission statuses. Most public methods first link the caller's token to the manager's
 * `_tokenSource` and throw at once if it is already canceled. Records come from `_dataManager`,
 * and their stored JSON is parsed again with `_workflowLoader` to reach the transmission
 * schedules. The file also holds a plugin-start handler that signals initialization and a routine
 * that registers client apps with `_transmissionHelper`.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.DTM.Workflow.Loading;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using DateTimeOffset = System.DateTimeOffset;
using System.Collections.Generic;

namespace Torritix.DTM.Workflow;

public partial class WorkflowManager : IAgentPlugin, IWorkflowManager, IInitializationNotificationSupport
{
    /// <summary>
    /// Returns a record only if it exists and its `ClientAppId` equals the caller's; otherwise it
    /// throws `WorkflowException`, so a caller never receives another client's record.
    /// </summary>
    public async Task<WorkflowRecord> RetrieveWorkflowAsync(
        ClientAppId clientAppId,
        WorkflowId workflowId,
        CancellationToken cancellationToken
    )
    {
        // The disposable returned by `TraceEntryAndExit` lives until the method returns, so the
        // exit is traced on both normal return and exceptions.
        using var _ = _debugEx.TraceEntryAndExit();

        // `ct` is passed to every later call so that either the caller's token or the manager's
        // source can stop the work; the linked source is disposed when the method ends.
        using var cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        // Blocks synchronously until initialization is signalled or `ct` is canceled, before the
        // data manager is touched.
        WaitForInitialization(ct);

        var definition =
            await _dataManager.GetWorkflowAsync(workflowId, ct).ConfigureAwait(false)
            ?? throw new WorkflowException($"Workflow {workflowId} does not exist");

        // Ownership check: an existing workflow under a different client is reported as an error,
        // not as missing.
        if (definition.ClientAppId != clientAppId)
        {
            throw new WorkflowException(
                $"Workflow {workflowId} does not belong to client {clientAppId}"
            );
        }

        return definition;
    }

    /// <summary>
    /// Answers true at once if the client already has an entry in
    /// `_clientAppIdToDefinitionsDictionary`; the JSON is then never parsed. Otherwise the JSON
    /// supplies the workflow id and version, and the stored history decides.
    /// </summary>
    public async Task<bool> IsWorkflowActiveAsync(ClientAppId clientAppId, string workflowJson, CancellationToken cancellationToken)
    {
        using var cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        WaitForInitialization(ct);

        try
        {
            if (_clientAppIdToDefinitionsDictionary.ContainsKey(clientAppId))
            {
                return true;
            }
            // Only the header's `ClientWorkflowId` and `Version` are used from the parsed
            // workflow; the load time here is local time.
            var workflow = _workflowLoader.Load(workflowJson, DateTimeOffset.Now);
            var workFlowId = new WorkflowId(workflow.Telemetry.Header.ClientWorkflowId.ToString());
            var workFlowVersion = workflow.Telemetry.Header.Version;

            return await HasActiveWorkflowRecordAsync(clientAppId, workFlowId, workFlowVersion, ct);
        }
        catch(Exception ex)
        {
            // Every exception from the try block lands here and yields false. That includes bad
            // JSON, data-manager failures and cancellation raised during the history lookup.
            _log.Info(ex, "Error parsing workflow json");
            return false;
        }
    }

    /// <summary>
    /// Streams history records for the client, workflow and version. It returns true on the first
    /// record not in a terminal state, which also stops the enumeration, and false for an empty
    /// history. For example, a Completed record followed by a record of any non-terminal status
    /// gives true.
    /// </summary>
    private async Task<bool> HasActiveWorkflowRecordAsync(ClientAppId clientAppId, WorkflowId workflowId, string version, CancellationToken ct)
    {
        await foreach (var historyRecord in _dataManager.RetrieveClientWorkflowHistoryAsync(clientAppId, workflowId, version, ct).ConfigureAwait(false))
        {
            // Each examined record is logged, so the log shows how far the scan got before
            // returning.
            _log.Info($"Workflow {historyRecord.WorkflowId} has status {historyRecord.Status}");
            if (IsWorkflowInTerminalState(historyRecord.Status) is false)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Triggers an on-demand transmission of one schedule of a stored workflow.
    /// </summary>
    public async Task TransmitScheduleAsync(WorkflowId workflowId, string scheduleName, CancellationToken cancellationToken)
    {
        using var cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        var definition =
            await _dataManager.GetWorkflowAsync(workflowId, cancellationToken).ConfigureAwait(false)
            ?? throw new WorkflowException($"Workflow {workflowId} does not exist");

        // `Json` is assumed non-null on stored records.
        var workflow = _workflowLoader.Load(definition.Json!, DateTimeOffset.UtcNow);
        // Schedule names are dictionary keys, so at most one entry can match. A schedule with the
        // right name but a schedule time other than `OnDemandOnly` counts as not found.
        var transmissionSchedule = workflow.Telemetry.Transmission.Schedules
            .SingleOrDefault(x => x.Key == scheduleName && x.Value.ScheduleTime == TelemetryTransmissionScheduleTime.OnDemandOnly);
        // When nothing matches, `SingleOrDefault` returns a default `KeyValuePair`, whose `Key` is
        // null.
        if (transmissionSchedule.Key is null)
        {
            throw new WorkflowException($"Schedule {scheduleName} with OnDemanOnly transmission time does not exist in the workflow {workflowId} transmission schedule");
        }

        // Only the matched schedule is passed, wrapped in a one-element collection, together with
        // the agent's product name and version.
        await TransmitWorkflowDataAsync(definition.ClientAppId, _agent.ProductName, _agent.ProductVersion,
            definition, [transmissionSchedule.Value], cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds a transmission data unit for one named schedule of a stored workflow. A missing
    /// workflow or schedule throws, and so does a failure while gathering items. Only a failure
    /// inside TDU preparation is logged and turned into a null result.
    /// </summary>
    public async Task<TransmissionDataUnit?> GetTduForTransmissionScheduleAsync(
        TransmissionScheduleRequest transmissionScheduleRequest, HashSet<ClientAppId> supplementalClientAppIds, CancellationToken cancellationToken)
    {
      
        using var cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        WaitForInitialization(ct);

        var workflowId = transmissionScheduleRequest.WorkflowId;

        var definition =
            await _dataManager.GetWorkflowAsync(workflowId, ct).ConfigureAwait(false)
            ?? throw new WorkflowException($"Workflow {workflowId} does not exist");

        var workflow = _workflowLoader.Load(definition.Json!, DateTimeOffset.UtcNow);
        // Uses the request's `TargetDate` when given, otherwise the record's creation time, which
        // must then be present. `.DateTime` drops the offset.
        var requestTime = transmissionScheduleRequest.TargetDate ?? definition.CreationTime!.Value.DateTime;
        var scheduleName = transmissionScheduleRequest.ScheduleName;

        var clientInformation = transmissionScheduleRequest.ClientInformation;
        // A missing custom metadata map becomes an empty dictionary, so preparation always
        // receives a non-null map.
        var customPayloadMetadata = transmissionScheduleRequest.CustomPayloadMetadata ?? new Dictionary<string, string>();

        // Unlike `TransmitScheduleAsync`, any schedule time is accepted here. `schedule` stays
        // null when the name is absent.
        workflow.Telemetry.Transmission.Schedules.TryGetValue(scheduleName, out var schedule);

        if (schedule == null)
        {
            throw new WorkflowException(
                $"Schedule {scheduleName} does not exist in the workflow {transmissionScheduleRequest.WorkflowId} transmission schedule");
        }

        // prepare tdu
        var (collectionDatatypeItems, analysisDatatypeItems, alertDatatypeItems) =
            await GetItemsForTransmissionAsync(clientInformation.ClientAppId, definition with { Workflow = workflow }, schedule, ct);

        // The items above were gathered from a copy of the record whose `Workflow` is the freshly
        // parsed one. Only the preparation below is inside the try.
        try
        {
            // The TDU configuration combines the schedule's schema id with its priority and
            // transmission option mapped to transmission types. The schedule's app metadata is
            // copied into a new dictionary.
            return await _transmissionHelper.PrepareTransmissionDataUnitAsync(clientInformation, supplementalClientAppIds,
                TransmissionHelper.CreateTduConfiguration(
                    schedule.SchemaId,
                    TransmissionEnumMapper.ToPriority(schedule.Priority),
                    TransmissionEnumMapper.ToTransmissionOptions(schedule.TransmissionOption)),
                collectionDatatypeItems, analysisDatatypeItems, alertDatatypeItems,
                requestTime, schedule.AppMetadata.ToDictionary(x => x.Key, x => x.Value), customPayloadMetadata,
                transmissionScheduleRequest.TransmissionId, ct).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Only the exception message is logged; execution falls through to return null.
            this._log?.Error($"GetTduForTransmissionScheduleAsync:Error while preparing TDU Occurring exception: {ex.Message}");
        }

        return null; 
    }

    /// <summary>
    /// Ids come from the workflow's requested collection datatypes via the shared helper;
    /// `clientAppId` is not used here.
    /// </summary>
    public async IAsyncEnumerable<DatatypeId> GetCollectionDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        await foreach (var item in GetRequestedDatatypeIdsAsync(workflowId, _dataManager.GetRequestedCollectionDatatypesAsync, cancellationToken)
            .ConfigureAwait(false))
        {
            yield return item;
        }
    }

    public async IAsyncEnumerable<WorkflowResult<ICollectionDatatypeItem>> GetCollectionDatatypeItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, IEnumerable<DatatypeId> ids,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The same data-manager lookup is passed for two helper parameters, alongside the
        // instrumentation handler's saved-data retriever.
        await foreach (var item in GetDatatypeItemsHelperAsync<ICollectionDatatypeItem>(clientAppId, workflowId, ids, _dataManager.GetRequestedCollectionDatatypesAsync,
            _dataManager.GetRequestedCollectionDatatypesAsync, _instrumentationCRH.RetrieveSavedCollectionDataAsync, cancellationToken).ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Collects the full id list first, then streams items for those ids, so the requested
    /// datatypes are read in two passes.
    /// </summary>
    public async IAsyncEnumerable<WorkflowResult<ICollectionDatatypeItem>> GetCollectionDatatypeItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var ids = await GetCollectionDatatypeIdsAsync(clientAppId, workflowId, cancellationToken).ToListAsync(cancellationToken)
            .ConfigureAwait(false);
        await foreach (var item in GetCollectionDatatypeItemsAsync(clientAppId, workflowId, ids, cancellationToken).ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Analysis counterpart of the collection id stream; `clientAppId` is again unused.
    /// </summary>
    public async IAsyncEnumerable<DatatypeId> GetAnalysisDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        await foreach (var item in GetRequestedDatatypeIdsAsync(workflowId, _dataManager.GetRequestedAnalysisDatatypesAsync, cancellationToken)
            .ConfigureAwait(false))
        {
            yield return item;
        }
    }

    public async IAsyncEnumerable<WorkflowResult<IAnalysisDatatypeItem>> GetAnalysisDatatypeItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, IEnumerable<DatatypeId> ids,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Analysis items are read through the analytics handler's saved analysis data.
        await foreach (var item in GetDatatypeItemsHelperAsync<IAnalysisDatatypeItem>(clientAppId, workflowId, ids, _dataManager.GetRequestedAnalysisDatatypesAsync,
            _dataManager.GetRequestedAnalysisDatatypesAsync, _analyticsCRH.RetrieveSavedAnalysisDataAsync, cancellationToken).ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Buffers all analysis ids before streaming any items.
    /// </summary>
    public async IAsyncEnumerable<WorkflowResult<IAnalysisDatatypeItem>> GetAnalysisDatatypeItemsAsync(ClientAppId clientAppId,
        WorkflowId workflowId, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var ids = await GetAnalysisDatatypeIdsAsync(clientAppId, workflowId, cancellationToken).ToListAsync(cancellationToken)
            .ConfigureAwait(false);
        await foreach (var item in GetAnalysisDatatypeItemsAsync(clientAppId, workflowId, ids, cancellationToken).ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Alert counterpart of the id stream, using the requested alert datatypes.
    /// </summary>
    public async IAsyncEnumerable<DatatypeId> GetAlertDatatypeIdsAsync(ClientAppId clientAppId, WorkflowId workflowId,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        await foreach (var item in GetRequestedDatatypeIdsAsync(workflowId, _dataManager.GetRequestedAlertDatatypesAsync, cancellationToken)
            .ConfigureAwait(false))
        {
            yield return item;
        }
    }

    public async IAsyncEnumerable<WorkflowResult<IAlertDatatypeItem>> GetAlertDatatypeItemsAsync(ClientAppId clientAppId, WorkflowId workflowId, IEnumerable<DatatypeId> ids,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Alerts also go through the analytics handler, but use its saved alert data.
        await foreach (var item in GetDatatypeItemsHelperAsync<IAlertDatatypeItem>(clientAppId, workflowId, ids, _dataManager.GetRequestedAlertDatatypesAsync,
            _dataManager.GetRequestedAlertDatatypesAsync, _analyticsCRH.RetrieveSavedAlertDataAsync, cancellationToken).ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Buffers all alert ids before streaming any items.
    /// </summary>
    public async IAsyncEnumerable<WorkflowResult<IAlertDatatypeItem>> GetAlertDatatypeItemsAsync(ClientAppId clientAppId, WorkflowId workflowId,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var ids = await GetAlertDatatypeIdsAsync(clientAppId, workflowId, cancellationToken).ToListAsync(cancellationToken)
            .ConfigureAwait(false);
        await foreach (var item in GetAlertDatatypeItemsAsync(clientAppId, workflowId, ids, cancellationToken).ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// As an async iterator, this body runs only when enumeration starts, so token linking and the
    /// cancellation check happen at the first `MoveNextAsync`, not at the call.
    /// </summary>
    public async IAsyncEnumerable<WorkflowRecord> GetWorkflowRequestHistoryAsync(ClientAppId clientAppId, TimeRange timeRange,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        await foreach (var item in _dataManager
                .GetWorkflowRequestHistoryAsync(clientAppId, timeRange, ct).ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Returns one status per stored transmission entry of a workflow that has a row id. Entries
    /// with a non-transmission reason get a null status without asking the transmission helper.
    /// </summary>
    public async Task<IReadOnlyList<WorkflowTransmissionStatus>> GetTransmissionStatusesAsync(ClientAppId clientAppId, WorkflowId workflowId,
        CancellationToken cancellationToken)
    {
        using var cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();

        var workflow = await _dataManager.GetWorkflowAsync(workflowId, ct).ConfigureAwait(false)
                       ?? throw new WorkflowException($"Workflow {workflowId} does not exist");

        // The property pattern binds `rowId` only when `RowId` is non-null; the transmission
        // entries are keyed by it.
        if (workflow.RowId is not { } rowId)
        {
            throw new WorkflowException($"Workflow {workflowId} does not have a row identifier!");
        }

        // Runs before any transmission entries are fetched.
        EnsureWorkflowIsComplete(workflow);

        var workflowTransmissionEntries = await _dataManager.GetWorkflowTransmissionEntriesAsync(rowId, ct)
            .ConfigureAwait(false);

        var workflowTransmissionStatuses = new List<WorkflowTransmissionStatus>();

        foreach (var entry in workflowTransmissionEntries)
        {
            try
            {
                // Stays null for entries that were never transmitted.
                TransmissionStatus? transmissionStatus = null;

                // A null or empty reason means the entry was transmitted, so its status is queried
                // by entry id.
                if (string.IsNullOrEmpty(entry.nonTransmissionReason))
                {
                    transmissionStatus = await _transmissionHelper.GetTransmissionStatusAsync(clientAppId, entry.id, ct);
                }
            
                workflowTransmissionStatuses.Add(
                    new WorkflowTransmissionStatus(
                        entry.transmissionScheduleName,
                        TransmissionEnum.ToTransmissionScheduleTime(entry.transmissionScheduleTime),
                        transmissionStatus,
                        NonTransmissionReasonMapper.FromString(entry.nonTransmissionReason)));
            }
            catch (Exception ex)
            {
                // A failing entry still gets a status, with a null transmission status, and the
                // loop goes on with the remaining entries.
                _log.Error(ex, $"Error retrieving transmission status for {entry.id}");
                workflowTransmissionStatuses.Add(
                    new WorkflowTransmissionStatus(
                        entry.transmissionScheduleName,
                        TransmissionEnum.ToTransmissionScheduleTime(entry.transmissionScheduleTime), null,
                        NonTransmissionReasonMapper.FromString(entry.nonTransmissionReason)));
            }
        }

        return workflowTransmissionStatuses;
    }

    /// <summary>
    /// Failed, failed-transmission, canceled and completed are terminal. Any other status type
    /// counts as active in `HasActiveWorkflowRecordAsync`.
    /// </summary>
    private bool IsWorkflowInTerminalState(WorkflowStatus workflowStatus)
    {
        if (workflowStatus is WorkflowFailedStatus || workflowStatus is WorkflowFailedTransmissionStatus ||
            workflowStatus is WorkflowCanceledStatus || workflowStatus is WorkflowCompletedStatus)
        {
            return true;
        }
        return false;
    }

    private void PluginsStarted(object sender, PluginsStartedEventArgs e)
    {
        // Reacts only when the started plugins include an instrumentation or analytics client
        // request handler. Initialization is signalled only if `InitializationConditionsMet` also
        // holds.
        if (e.ChangedPlugins.OfType<Torritix.TechHub.Instrumentation.IClientRequestHandler>().Any() || e.ChangedPlugins.OfType<Torritix.TechHub.Analytics.IClientRequestHandler>().Any())
        {
            if (_notificationSupport.InitializationConditionsMet())
            {
                _notificationSupport.SignalInitialization();
            }
        }
    }

    /// <summary>
    /// Registers each client app that the transmission helper does not yet know; an empty set does
    /// nothing. The try wraps the whole loop, so the first failed registration skips all remaining
    /// apps, and only its message is logged.
    /// </summary>
    private async Task SubAgentsRegisterAsync(HashSet<ClientAppId> clientAppIds, CancellationToken cancellationToken)
    {
        using var cts = _tokenSource.LinkToken(cancellationToken);
        var ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        try
        {
            foreach (var clientAppId in clientAppIds)
            {
                if (!_transmissionHelper.IsRegistered(clientAppId))
                {
                    await _transmissionHelper.RegisterAsync(clientAppId, ct).ConfigureAwait(false);
                    // Logged only for apps actually registered in this call, not for ones skipped
                    // as already registered.
                    _log?.Info($"{nameof(SubAgentsRegisterAsync)}: TransmissionRegisterAsync for {clientAppId} completed");
                }
                
            }
        }
        catch (Exception ex)
        {
            this._log?.Error("SubAgentsRegisterAsync: " + ex.Message);
        }
    }
}
