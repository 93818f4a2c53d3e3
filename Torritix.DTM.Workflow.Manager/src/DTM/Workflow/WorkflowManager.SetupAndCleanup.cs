using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.DTM.Workflow
{
    public partial class WorkflowManager
    {
        // Left out: this version gathers items through client request handler calls that stand nowhere and awaits
        // Task.WhenAll of three result types as a tuple; GetItemsForTransmissionAsync in WorkflowManager.TransmissionItems.cs is built instead.
#if CLASHING_VERSION
        private async Task<(IEnumerable<WorkflowResult<ICollectionDatatypeItem>> PeriodicCollectionResults, IEnumerable<WorkflowResult<IAnalysisDatatypeItem>> EventBasedAnalysisResults, IEnumerable<WorkflowResult<IAlertDatatypeItem>> RealtimeAlertResults)> GetItemsForTransmissionAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, TelemetryTransmissionSchedule schedule, CancellationToken ct)
        {
            // Early exit if the clientAppId is not registered for both Instrumentation and Analytics
            if (!await TryRegisterWorkflowRequestingClientAsync(clientAppId, ct).ConfigureAwait(false))
            {
                _log.Error($"Failed to get items for transmission, ClientApp '{clientAppId}' not registered for workflow {workflowRecord.WorkflowId}.");
                // An unregistered client gets three empty lists, and none of the collection or
                // alert configuration below is attempted.
                return (new List<WorkflowResult<ICollectionDatatypeItem>>(), new List<WorkflowResult<IAnalysisDatatypeItem>>(), new List<WorkflowResult<IAlertDatatypeItem>>());
            }

            // Configure the workflow
            // Set up collections
            var (periodicCollectionRequestIds, _) = await ConfigurePeriodicDatatypeCollectionAsync(clientAppId, workflowRecord.Workflow, ct).ConfigureAwait(false);
            // The failed-datatype lists are discarded, so a partly configured workflow still goes
            // on to gather items.
            var (eventBasedCollectionRequestIds, _) = await ConfigureEventBasedDatatypeCollectionAsync(clientAppId, workflowRecord.Workflow, ct).ConfigureAwait(false);

            // Set up realtime alerts
            var (realtimeAlertRequestIds, _) = await ConfigureRealtimeAlertsAsync(clientAppId, workflowRecord.Workflow, ct).ConfigureAwait(false);

            var utcNow = DateTime.UtcNow;

            (var instrumentationResults, var analyticsAlertResults, var analyticsResults) = await Task.WhenAll(
                _instrumentationCRH.GetCollectionDatatypeItemsForTransmissionAsync(clientAppId, workflowRecord.Workflow.Telemetry.Instrumentation.Datatypes.Select(d => d.Key).ToImmutableHashSet(), schedule, ct),
                _analyticsCRH.GetAlertDatatypeItemsForTransmissionAsync(clientAppId, workflowRecord.Workflow.Telemetry.Analytics.Datatypes.Alert.Select(d => d.DatatypeMetadata.DatatypeId).ToImmutableHashSet(), TimeSpan.FromSeconds((double)workflowRecord.Workflow.Telemetry.Analytics.Datatypes.MonitorIntervalSeconds), ct),
                _analyticsCRH.GetAnalysisDatatypeItemsForTransmissionAsync(clientAppId, workflowRecord.Workflow.Telemetry.Analytics.Datatypes.Analysis.Select(d => d.DatatypeMetadata.DatatypeId).ToImmutableHashSet(), TimeSpan.Zero, ct)
            ).ConfigureAwait(false);

            // Cancel event based collections
            await Task.WhenAll(eventBasedCollectionRequestIds.Select(async s =>
            {
                // Each undo is caught on its own so that one failure cannot fault the Task.WhenAll
                // and lose the items already fetched above.
                try
                {
                    await _instrumentationCRH.UndoDatatypeStateRequestAsync(clientAppId, s, ct).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _log?.Warning($"Failed to undo datatype state change for event based datatype with request id {s} for workflow {workflowRecord.WorkflowId} with exception message: {ex.Message}").Debug(ex);
                }
            })).ConfigureAwait(false);

            // Cancel realtime alert monitoring
            await Task.WhenAll(realtimeAlertRequestIds.Select(async s =>
            {
                try
                {
                    await _analyticsCRH.CancelRealtimeAlertMonitoringRequestAsync(clientAppId, s, ct).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _log?.Warning($"Failed to undo datatype state change for realtime alert with request id {s} for workflow {workflowRecord.WorkflowId} with exception message: {ex.Message}").Debug(ex);
                }
            })).ConfigureAwait(false);

            // The deconstruction above follows the Task.WhenAll argument order (collection, alert,
            // analysis), but the declared tuple puts analysis before alerts, so the last two are
            // swapped here on purpose.
            return (instrumentationResults, analyticsResults, analyticsAlertResults);
        }
#endif

        private async Task<bool> TryRegisterWorkflowRequestingClientAsync(ClientAppId clientAppId, CancellationToken ct)
        {
            // Both registrations are always attempted, even when the first one fails. An exception
            // counts as a failed registration.
            bool instrumentationRegistered = false;
            bool analyticsRegistered = false;
            try
            {
                instrumentationRegistered = await _instrumentationCRH.RegisterAsync(clientAppId, ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log?.Error($"Failed to register client {clientAppId} with exception message: {e.Message} with Instrumentation CRH").Debug(e);
            }

            try
            {
                analyticsRegistered = await _analyticsCRH.RegisterAsync(clientAppId, ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log?.Error($"Failed to register client {clientAppId} with exception message: {e.Message} with Analytics CRH").Debug(e);
            }
            // This is true only when both the instrumentation and analytics registrations succeed.
            return instrumentationRegistered && analyticsRegistered;
        }

        /// <summary>
        /// Cleanup the workflow task
        /// </summary>
        /// <param name="workflowRecord"> the workflow record that needs to be cleaned up</param>
        /// <param name="workflow">The workflow configuration containing datatype action details.</param>
        /// <param name="eventBasedDatatypeStateChangeRequestIds">Request Ids representing any event based datatypes.</param>
        /// <param name="realtimeAlertsDatatypeStateChangeRequestIds">Request Ids representing any realtime alerts.</param>
        /// <param name="cancellationToken">Cancellation token to propagate notification of cancellation.</param>
        /// <returns>Task to await.</returns>
        private async Task CleanupWorkflowAsync(WorkflowRecord workflowRecord, Workflow workflow, IEnumerable<DatatypeStateChangeRequestId> eventBasedDatatypeStateChangeRequestIds, IEnumerable<DatatypeStateChangeRequestId> realtimeAlertsDatatypeStateChangeRequestIds, CancellationToken cancellationToken = default)
        {
            // These checks run before any request is cancelled, so a bad record leaves everything
            // untouched.
            ArgumentNullException.ThrowIfNull(workflowRecord);
            ArgumentNullException.ThrowIfNull(workflowRecord.WorkflowId);
            ArgumentNullException.ThrowIfNull(workflowRecord.ClientAppId);

            _log?.Info($"Cleaning up workflow {workflowRecord.WorkflowId}..");
            // This runs first. If the token is already cancelled, or a periodic cancel throws
            // anything other than DtpException, the event-based and realtime alert undo steps
            // below never run.
            await CancelPeriodicDatatypeCollectionAsync(workflowRecord.ClientAppId, workflow, cancellationToken).ConfigureAwait(false);

            // A null sequence is skipped. Undo calls run one at a time, and a failure is logged
            // and the loop moves on to the next id.
            if (eventBasedDatatypeStateChangeRequestIds is not null)
            {
                foreach (var id in eventBasedDatatypeStateChangeRequestIds)
                {
                    try
                    {
                        await _instrumentationCRH.UndoDatatypeStateRequestAsync(workflowRecord.ClientAppId, id, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _log?.Warning($"Failed to undo datatype state change for event based datatype with request id {id} for workflow {workflowRecord.WorkflowId} with exception message: {ex.Message}").Debug(ex);
                    }
                }
            }

            // A null sequence is skipped. Each alert cancel failure is logged and does not stop
            // the rest.
            if (realtimeAlertsDatatypeStateChangeRequestIds is not null)
            {
                foreach (var id in realtimeAlertsDatatypeStateChangeRequestIds)
                {
                    try
                    {
                        await _analyticsCRH.CancelRealtimeAlertMonitoringRequestAsync(workflowRecord.ClientAppId, id, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _log?.Warning($"Failed to undo datatype state change for realtime alert with request id {id} for workflow {workflowRecord.WorkflowId} with exception message: {ex.Message}").Debug(ex);
                    }
                }
            }
        }
        
        /// <summary>
        /// This blocks the calling thread until initialization is signalled or the token is
        /// cancelled.
        /// </summary>
        private void WaitForInitialization(CancellationToken cancellationToken)
        {
            if (!_initializationEvent.IsSet)
            {
                // Initialization is signalled here when its conditions already hold, so the wait
                // below does not block on a signal nobody else would send.
                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }

                _initializationEvent.Wait(cancellationToken);
            }
        }

        private async Task<(IEnumerable<CollectionRequestId> CollectionRequestIds, IEnumerable<DatatypeId> FailedDatatypeIds)> ConfigurePeriodicDatatypeCollectionAsync(ClientAppId clientAppId, Workflow workflow, CancellationToken cancellationToken)
        {
            // Cancellation is checked only on entry. Later cancellation reaches the individual
            // calls, where the catch below logs it as a per-datatype failure instead of throwing.
            cancellationToken.ThrowIfCancellationRequested();

            // Only periodic datatypes that have a collect action in Enabled mode are started.
            var actions = workflow.Telemetry.Instrumentation.Datatypes.Where(d => d.Key.Trigger == CollectionTrigger.Periodic && d.Value.HasCollectAction).Select(d => d.Value.Collect).Where(d => d.ActionMode == TelemetryDatatypeActionMode.Enabled);
            
            var collectionRequestIds = new List<CollectionRequestId>();
            var failedDatatypeIds = new List<DatatypeId>();
            foreach (var action in actions)
            {
                try
                {
                    // A custom interval selects the overload that takes it. Otherwise the interval
                    // is left to the handler.
                    if (action.CustomCollectionInterval.HasValue)
                    {
                        collectionRequestIds.Add(await _instrumentationCRH.StartPeriodicCollectionRequestAsync(clientAppId, action.DatatypeMetadata.DatatypeId, ItemId.All, action.CustomCollectionInterval.Value, action.Duration ?? default, cancellationToken).ConfigureAwait(false));
                    }
                    else
                    {
                        collectionRequestIds.Add(await _instrumentationCRH.StartPeriodicCollectionRequestAsync(clientAppId, action.DatatypeMetadata.DatatypeId, ItemId.All, action.Duration ?? default, cancellationToken).ConfigureAwait(false));
                    }
                }
                catch (Exception ex)
                {
                    // A failure affects only this datatype and is reported in the returned failed
                    // list.
                    _log?.Error($"Failed to configure periodic collection for {action.DatatypeMetadata.Name} with exception message: {ex.Message}").Debug(ex);
                    failedDatatypeIds.Add(action.DatatypeMetadata.DatatypeId);
                }
            }

            return (collectionRequestIds, failedDatatypeIds);
        }

        private async Task<(IEnumerable<DatatypeStateChangeRequestId> DatatypeChangeRequestIds, IEnumerable<DatatypeId> FailedDatatypeIds)> ConfigureEventBasedDatatypeCollectionAsync(ClientAppId clientAppId, Workflow workflow, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Only event-triggered datatypes with a collect action and no on-demand snapshot flags
            // are enabled.
            var actions = workflow.Telemetry.Instrumentation.Datatypes.Where(d => d.Key.Trigger == CollectionTrigger.Event && d.Value.HasCollectAction).Select(d => d.Value.Collect).Where(d => d.OnDemandSnapshot == TelemetryInstrumentationCollectOnDemandSnapshotFlags.None);

            var datatypeStateChangeRequestIds = new List<DatatypeStateChangeRequestId>();
            var failedDatatypeIds = new List<DatatypeId>();
            foreach (var action in actions)
            {
                try
                {
                    // The returned request id is what the later undo call needs, so it must reach
                    // the caller.
                    datatypeStateChangeRequestIds.Add(await _instrumentationCRH.EnableEventBasedDatatypeAsync(clientAppId, action.DatatypeMetadata.DatatypeId, action.Duration ?? default, cancellationToken).ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    _log?.Error($"Failed to configure event based collection for {action.DatatypeMetadata.Name} with exception message: {ex.Message}").Debug(ex);
                    failedDatatypeIds.Add(action.DatatypeMetadata.DatatypeId);
                }
            }

            return (datatypeStateChangeRequestIds, failedDatatypeIds);
        }

        private async Task<(IEnumerable<DatatypeStateChangeRequestId> DatatypeChangeRequestIds, IEnumerable<DatatypeId> FailedDatatypeIds)> ConfigureRealtimeAlertsAsync(ClientAppId clientAppId, Workflow workflow, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Only alerts whose metadata is IAlertDatatypeMetadata with AlertType.Event and a
            // monitor action are monitored. Other alert types are skipped.
            var actions = workflow.Telemetry.Analytics.Datatypes.Alert.Where(d => d.DatatypeMetadata is IAlertDatatypeMetadata m && m.AlertType == AlertType.Event && d.HasMonitorAction).Select(d => d.Monitor);

            var customAlertRequestIds = new List<DatatypeStateChangeRequestId>();
            var failedDatatypeIds = new List<DatatypeId>();
            foreach (var action in actions)
            {
                try
                {
                    await Task.CompletedTask; // Do nothing.
                    customAlertRequestIds.Add(await _analyticsCRH.MonitorRealtimeAlertAsync(clientAppId, action.DatatypeMetadata.DatatypeId, action.Duration, cancellationToken).ConfigureAwait(false));

                }
                catch (Exception ex)
                {
                    // A failure affects only this alert and is reported in the returned failed
                    // list.
                    _log?.Error($"Failed to configure realtime alert for {action.DatatypeMetadata.Name} with exception message: {ex.Message}").Debug(ex);
                    failedDatatypeIds.Add(action.DatatypeMetadata.DatatypeId);
                }
            }

            return (customAlertRequestIds, failedDatatypeIds);
        }

        private async Task CancelPeriodicDatatypeCollectionAsync(ClientAppId clientAppId, Workflow workflow, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The cancel is keyed by datatype and ItemId.All rather than by request id, so it
            // covers every periodic datatype regardless of action mode and needs no ids from
            // setup.
            var actions = workflow.Telemetry.Instrumentation.Datatypes.Where(d => d.Key.Trigger == CollectionTrigger.Periodic).Select(d => d.Value.Collect);
            foreach (var action in actions)
            {
                try
                {
                    await _instrumentationCRH.CancelPeriodicCollectionRequestAsync(clientAppId, action.DatatypeMetadata.DatatypeId, ItemId.All, cancellationToken).ConfigureAwait(false);
                }
                catch (DtpException ex)
                {
                    _log?.Warning($"Failed to cancel periodic collection for {action.DatatypeMetadata.Name} with exception message: {ex.Message}").Debug(ex);
                }
            }
        }
    }
}
