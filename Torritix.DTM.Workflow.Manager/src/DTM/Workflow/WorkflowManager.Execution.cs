/*
 * Runs one workflow from start to finish. It registers the requesting client, then configures
 * periodic, event-based and (when analytics applies) realtime-alert requests. It then takes a
 * baseline snapshot, waits out the instrumentation duration and takes a current snapshot. Next it
 * runs analyses and default alerts, retrieves the resulting items, persists the workflow, records
 * one transmission entry per schedule and transmits the dataset-ready schedules through
 * TransmitWorkflowDataAsync. The client is told of each phase in turn: Configuring, Running,
 * Retrieve, TransmittingOnDatasetReady, then Completed, Canceled or Failed. The finally block
 * cleans up any workflow whose recorded status is not Completed, and always drops the client's
 * definitions entry.
 */
namespace Torritix.DTM.Workflow;

public partial class WorkflowManager
{
    /// <summary>
    /// starts an asynchronous task to execute the workflow and returns a reference to the task.
    /// </summary>
    /// <param name="workflowRecord">the associated request for the workflow.</param>
    /// <param name="workflow">the workflow definition to be executed</param>
    /// <param name="cancellationToken">used to received notification that the workflow should stop execution</param>
    /// <returns>the asynchronous task that is executing the workflow</returns>
    private async Task StartWorkflowExecutionAsync(WorkflowRecord workflowRecord, Workflow workflow, CancellationToken cancellationToken)
    {
        // Disposed when the method returns or throws, so entry and exit are traced on every path,
        // including the early registration failure.
        using var workflowTraceEntryAndExit = _debugEx.TraceEntryAndExit();

        // added below to meet code analyzer requirement for static analysis
        ArgumentNullException.ThrowIfNull(workflowRecord);
        // RowId is checked here because its Value is read later when persisting and when saving
        // transmission entries.
        ArgumentNullException.ThrowIfNull(workflowRecord.WorkflowId);
        ArgumentNullException.ThrowIfNull(workflowRecord.ClientAppId);
        ArgumentNullException.ThrowIfNull(workflowRecord.RowId);
        ArgumentNullException.ThrowIfNull(workflow);
        // An already-canceled token stops the workflow before the client is registered, so nothing
        // needs cleaning up.
        cancellationToken.ThrowIfCancellationRequested();

        // Declared before the try so the finally block can pass them to CleanupWorkflowAsync; they
        // stay null if the workflow fails or is canceled before their configuration step returns.
        IEnumerable<DatatypeStateChangeRequestId> eventBasedDatatypeStateChangeRequestIds = null;
        IEnumerable<DatatypeStateChangeRequestId> realtimeAlertsDatatypeStateChangeRequestIds = null;
        IEnumerable<CollectionRequestId> periodicCollectionRequestIds = null;

        // Attempt to register the client with the InstrumentationClientRequestHandler and AnalyticsClientRequestHandler.
        if (!await TryRegisterWorkflowRequestingClientAsync(workflowRecord.ClientAppId, cancellationToken).ConfigureAwait(continueOnCapturedContext: false))
        {
            // This failure happens outside the try, so neither the catch blocks nor the finally
            // cleanup run: the client gets a Failed status and the caller gets the exception.
            string failedToRegisterClientMessage = $"Failed to register client {workflowRecord.ClientAppId} for workflow {workflowRecord.WorkflowId} with Instrumentation and Analytics ClientRequestHandlers.";
            _log?.Error(failedToRegisterClientMessage, member: nameof(StartWorkflowExecutionAsync));
            await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowFailedStatus(failedToRegisterClientMessage), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            throw new WorkflowFailedException(failedToRegisterClientMessage);
        }

        try
        {
            // get the time
            var collectionStart = DateTimeOffset.UtcNow;
            // Both windows begin at the same instant and differ only in length. For example, an
            // InstrumentationDuration of 10 minutes and an AnalyticsDuration of 5 minutes give a
            // collection end of start+10m and an analytics end of start+5m.
            var analyticsStart = collectionStart;
            DateTimeOffset collectionEnd = collectionStart.Add(workflow.Telemetry.InstrumentationDuration);
            DateTimeOffset analyticsEnd = analyticsStart.Add(workflow.Telemetry.AnalyticsDuration);
            TimeRange collectionTimeRange = new(collectionStart, collectionEnd);
            TimeRange analyticsTimeRange = new(analyticsStart, analyticsEnd);
            _log?.Info($"Workflow {workflowRecord.WorkflowId} requested by clientAppId {workflowRecord.ClientAppId} has started.. ", member: nameof(StartWorkflowExecutionAsync));
            _log?.Trace($"{workflowRecord.WorkflowId}: Collection Duration: {workflow.Telemetry.InstrumentationDuration}");
            // Every analytics step in this method uses this same test, so they are skipped only
            // when the duration is negative; a zero duration still runs them.
            if (analyticsTimeRange.Duration >= TimeSpan.Zero)
            {
                _log?.Trace($"{workflowRecord.WorkflowId}: Analytics Duration: {workflow.Telemetry.AnalyticsDuration}");
            }

            // Clients see Configuring before any collection request is created, and Running only
            // after all configuration succeeds.
            await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowConfiguringStatus(), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Create the periodic collection requests for the workflow
            (periodicCollectionRequestIds, var periodicDatatypesFailedToConfigure) = await ConfigurePeriodicDatatypeCollectionAsync(workflowRecord.ClientAppId, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            // A single datatype that fails to configure aborts the workflow. The throw lands in
            // the general catch, which reports Failed, and the finally runs cleanup for whatever
            // was already configured.
            if (periodicDatatypesFailedToConfigure.Any())
            {
                throw new WorkflowConfigurationException($"Failed to configure periodic collection for datatypes: {string.Join(", ", periodicDatatypesFailedToConfigure)}");
            }

            // The null-conditional Count leaves the number empty in the trace if no id collection
            // came back.
            _log?.Trace($"{workflowRecord.WorkflowId}: Periodic datatype configuration completed for workflow with {periodicCollectionRequestIds?.Count()} requests");

            // Create the event based collection requests for the workflow.
            (eventBasedDatatypeStateChangeRequestIds, var eventBasedDatatypesFailedToConfigure) = await ConfigureEventBasedDatatypeCollectionAsync(workflowRecord.ClientAppId, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            if (eventBasedDatatypesFailedToConfigure.Any())
            {
                throw new WorkflowConfigurationException($"Failed to configure event based collection for datatypes: {string.Join(", ", eventBasedDatatypesFailedToConfigure)}");
            }

            _log?.Trace($"{workflowRecord.WorkflowId}: Event based datatype configuration completed for workflow with {eventBasedDatatypeStateChangeRequestIds?.Count()} requests");

            // Realtime alerts are configured only after both collection kinds succeed, and only
            // when analytics applies.
            if (analyticsTimeRange.Duration >= TimeSpan.Zero)
            {
                // Create the realtime alert requests for the workflow.
                (realtimeAlertsDatatypeStateChangeRequestIds, var realtimeAlertsDatatypesFailedToConfigure) = await ConfigureRealtimeAlertsAsync(workflowRecord.ClientAppId, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                if (realtimeAlertsDatatypesFailedToConfigure.Any())
                {
                    throw new WorkflowConfigurationException($"Failed to configure realtime alerts for datatypes: {string.Join(", ", realtimeAlertsDatatypesFailedToConfigure)}");
                }

                _log?.Trace($"{workflowRecord.WorkflowId}: Realtime alert configuration completed for workflow with {realtimeAlertsDatatypeStateChangeRequestIds?.Count()} requests");
            }

            await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowRunningStatus(), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Call the PluginCollectOnDemandDatatypeItems to get the baseline data.
            await CollectOnDemandDatatypeItemsAsync(workflowRecord.ClientAppId, workflowRecord, TelemetryInstrumentationCollectOnDemandSnapshotFlags.Baseline, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // delay for the time it takes to collect the data for the rest of the duration
            await Task.Delay(collectionTimeRange.End - collectionTimeRange.Start, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Call the PluginCollectOnDemandDatatypeItems to get the current data.
            await CollectOnDemandDatatypeItemsAsync(workflowRecord.ClientAppId, workflowRecord, TelemetryInstrumentationCollectOnDemandSnapshotFlags.Current, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            if (analyticsTimeRange.Duration >= TimeSpan.Zero)
            {
                // Analyses and default alerts run only after the current snapshot exists, so they
                // see data from the whole collection window.
                await RunAnalysesAsync(workflowRecord.ClientAppId, workflowRecord, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                await RunDefaultAlertsAsync(workflowRecord.ClientAppId, workflowRecord, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            }

            // Retrieval follows analysis so that the analysis and alert items retrieved below
            // already exist.
            await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowRetrieveStatus(), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            await RetrieveInstrumentationDatatypeItemsAsync(workflowRecord.ClientAppId, workflowRecord, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            if (analyticsTimeRange.Duration >= TimeSpan.Zero)
            {
                await RetrieveAnalysisDatatypeItemsAsync(workflowRecord.ClientAppId, workflowRecord, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                await RetrieveAlertsDatatypeItemsAsync(workflowRecord.ClientAppId, workflowRecord, workflow, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            }

            // The workflow is persisted only after every retrieval step has finished.
            await _dataManager.PersistWorkflowAsync(workflowRecord.RowId.Value, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Each schedule gets an entry with a fresh id and the NotImplemented reason. For
            // dataset-ready schedules, TransmitWorkflowDataAsync later updates the entry with the
            // same row id and schedule name; other schedules keep this reason.
            foreach (var schedule in workflow.Telemetry.Transmission.Schedules.Select(s => s.Value))
            {
                await _dataManager.SaveWorkflowTransmissionEntryAsync(workflowRecord.RowId.Value, new TransmissionId(Guid.NewGuid().ToString()), schedule.Name, schedule.ScheduleTime.ToString(), NonTransmissionReasonKind.NotImplemented.ToString(), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            }

            // Transmit data to TPS Backend for OnWorkflowDataSetReady schedule
            var onWorkflowDatasetReadySchedules = workflow.Telemetry.Transmission.Schedules.Where(x => x.Value.ScheduleTime == TelemetryTransmissionScheduleTime.OnWorkflowDatasetReady).Select(x => x.Value).ToList();
            // With no dataset-ready schedule, the workflow moves straight to Completed.
            if (onWorkflowDatasetReadySchedules.Any())
            {
                // A transmission failure here is only logged as a warning and the workflow still
                // reports Completed. Because TransmitWorkflowDataAsync rethrows general failures,
                // schedules after the failing one are not attempted and keep their NotImplemented
                // entry.
                try
                {
                    await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowTransmittingOnDatasetReadyStatus(), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    await TransmitWorkflowDataAsync(workflowRecord.ClientAppId, workflowRecord.ClientAppName, workflowRecord.ClientAppVersion, workflowRecord, onWorkflowDatasetReadySchedules, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                }
                catch (Exception ex)
                {
                    _log?.Warning($"Transmission of OnWorkflowDatasetReadySchedules failed. The error is : {ex.Message}")
                        .Debug(ex);
                }
            }

            // Completed is reported last. The finally block reads the recorded status for this
            // workflow id to decide whether cleanup is needed.
            await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowCompletedStatus("Workflow has completed successfully."), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            _log?.Trace($"Workflow {workflowRecord.WorkflowId} completed...");
            _clientAppIdToDefinitionsDictionary.TryRemove(workflowRecord.ClientAppId, out _);
        }

        // Handle cancellation exceptions.
        catch (OperationCanceledException)
        {
            _log?.Info($"Workflow {workflowRecord.WorkflowId} canceled by client {workflowRecord.ClientAppId}");
            await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowCanceledStatus("Workflow has been canceled."), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        // Handle excpeption thrown while executing a workflow
        catch (Exception exc)
        {
            // The rethrow below keeps the original stack trace, so the caller sees the real
            // failure after the client has been told Failed.
            var exceptionMessage = $"Workflow {workflowRecord.WorkflowId} received an exception with message: {exc.Message}";
            _log?.Error(exceptionMessage)
                .Debug(exc);

            await UpdateWorkflowStatusAndNotifyClientAsync(workflowRecord.ClientAppId, workflowRecord.WorkflowId, new WorkflowFailedStatus(exceptionMessage), cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            throw;
        }
        finally
        {
            // Cleanup resources.
            if (_workflowIdToCurrentWorkflowStatusDictionary.TryGetValue(workflowRecord.WorkflowId, out var status)
                && status is not WorkflowCompletedStatus)
            {
                // Only the event-based and realtime-alert ids are handed over, and no cancellation
                // token is passed, so cleanup runs even after the workflow was canceled.
                await CleanupWorkflowAsync(workflowRecord, workflow, eventBasedDatatypeStateChangeRequestIds, realtimeAlertsDatatypeStateChangeRequestIds).ConfigureAwait(continueOnCapturedContext: false);
            }

            // Runs on every path that entered the try, covering the canceled and failed cases that
            // never reach the removal after completion.
            _clientAppIdToDefinitionsDictionary.TryRemove(workflowRecord.ClientAppId, out _);
        }
    }

    /// <summary>
    /// Transmits the workflow data for each of the given schedules and records the transmission entry for each of them.
    /// </summary>
    /// <param name="clientAppId">The client application ID.</param>
    /// <param name="productName">The client app product name.</param>
    /// <param name="productVersion">The client app product version.</param>
    /// <param name="workflowRecord">the corresponding workflow record.</param>
    /// <param name="schedules">schedule that triggered transmission.</param>
    /// <returns>task of type void.</returns>
    internal async Task TransmitWorkflowDataAsync(ClientAppId clientAppId, string productName, string productVersion, WorkflowRecord workflowRecord, IEnumerable<TelemetryTransmissionSchedule> schedules, CancellationToken cancellationToken)
    {
        // Link our token to the passed-in token in-case either gets canceled.
        using var cts = _tokenSource.LinkToken(cancellationToken);
        // ct governs the initialization wait and the TDU and entry-update calls, while the status
        // update and TransmitDataAsync use the caller's token directly.
        var ct = cts.Token;

        ct.ThrowIfCancellationRequested();
        // The cancellation check comes first, so an already-canceled request does not wait for
        // initialization.
        WaitForInitialization(ct);

        // Schedules are handled one at a time in the given order; a consent failure moves on to
        // the next schedule, while any other failure ends the loop.
        foreach (var schedule in schedules)
        {
            try
            {
                // This status names the schedule being sent, unlike the schedule-less
                // dataset-ready status the caller reports before calling this method.
                await UpdateWorkflowStatusAndNotifyClientAsync(
                    workflowRecord.ClientAppId,
                    workflowRecord.WorkflowId,
                    new WorkflowTransmittingOnDatasetReadyStatus(
                        schedule.Name,
                        TransmissionEnum.ToTransmissionScheduleTime(schedule.ScheduleTime.ToString())),
                    cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                // Building the payload
                var clientInformation = new ClientInformation(clientAppId, productName, productVersion);
                // The request carries only the workflow, schedule and client. Metadata, target
                // date and transmission id are null, and the TDU is built with an empty collection
                // as its second argument.
                var scheduleRequest = new TransmissionScheduleRequest(
                    WorkflowId: workflowRecord.WorkflowId,
                    ScheduleName: schedule.Name,
                    ClientInformation: clientInformation,
                    CustomPayloadMetadata: null,
                    TargetDate: null,
                    TransmissionId: null);

                var tdu = await GetTduForTransmissionScheduleAsync(scheduleRequest, [], ct).ConfigureAwait(continueOnCapturedContext: false);

                // The transmission id returned here is written into the schedule's entry below,
                // replacing the placeholder id given when the entry was saved.
                var transmissionId = await _transmissionHelper.TransmitDataAsync(
                    clientInformation,
                    TransmissionHelper.CreateTduConfiguration(
                        schemaId: schedule.SchemaId,
                        priority: TransmissionEnumMapper.ToPriority(schedule.Priority),
                        transmissionOptions: TransmissionEnumMapper.ToTransmissionOptions(schedule.TransmissionOption)),
                    tdu,
                    schedule.AppMetadata.ToDictionary(x => x.Key, x => x.Value),
                    cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                _log?.Info($"{nameof(TransmitWorkflowDataAsync)}[{nameof(CollectionDatatypeWithItem)} + {nameof(AnalysisDatatypeWithItem)}] + {nameof(AlertDatatypeWithItem)}: transmissionId = [{transmissionId}]");

                // An empty reason marks a successful transmission, replacing the NotImplemented
                // reason saved earlier.
                await _dataManager.UpdateWorkflowTransmissionEntryAsync(workflowRecord.RowId.Value, transmissionId, schedule.Name, schedule.ScheduleTime.ToString(), string.Empty, ct).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (NoTelemetryConsentException ex)
            {
                _log.Error($"Error while transmitting data for workflow id {workflowRecord.WorkflowId}, schedule {schedule.Name} as there is no consent for transmission. Exception is {ex}");
                // A missing consent is recorded with a fresh id and the NoTelemetryConsent reason,
                // and is not rethrown, so the remaining schedules are still attempted.
                await _dataManager.UpdateWorkflowTransmissionEntryAsync(workflowRecord.RowId.Value, new TransmissionId(Guid.NewGuid().ToString()), schedule.Name, schedule.ScheduleTime.ToString(), NonTransmissionReasonKind.NoTelemetryConsent.ToString(), ct).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                _log.Error($"Error while transmitting data for workflow id {workflowRecord.WorkflowId}, schedule {schedule.Name}. Exception is {ex}");
                // The entry is marked TransmissionFailed with a fresh id before the rethrow, so
                // the failure is recorded even though later schedules are not tried.
                await _dataManager.UpdateWorkflowTransmissionEntryAsync(workflowRecord.RowId.Value, new TransmissionId(Guid.NewGuid().ToString()), schedule.Name, schedule.ScheduleTime.ToString(), NonTransmissionReasonKind.TransmissionFailed.ToString(), ct).ConfigureAwait(continueOnCapturedContext: false);
                throw;
            }
        }
    }
}
