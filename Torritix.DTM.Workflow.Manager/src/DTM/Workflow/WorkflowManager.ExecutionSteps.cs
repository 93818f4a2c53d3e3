/*
 * Runs the per-workflow telemetry steps of the partial WorkflowManager: on-demand instrumentation
 * collection, custom analyses, default alert computation, and then row id retrieval for
 * instrumentation, analysis and alert datatypes. Each method reads the datatype actions configured
 * on workflow.Telemetry, calls _instrumentationCRH or _analyticsCRH for each action, and stores
 * the outcome through _dataManager under workflowRecord.RowId and the datatype id. Instrumentation
 * retrieval skips collect actions that carry an on-demand snapshot flag, relying on the on-demand
 * step to have saved those ids. The first three methods catch failures per datatype and record
 * them, while the three retrieve methods have no catch, so one failure aborts the remaining
 * datatypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.DTM.Workflow
{
    public partial class WorkflowManager : IAgentPlugin, IWorkflowManager
    {
        /// <summary>
        /// Collect on demand
        /// </summary>
        private async Task CollectOnDemandDatatypeItemsAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, TelemetryInstrumentationCollectOnDemandSnapshotFlags snapShotFlags, Workflow workflow, CancellationToken cancellationToken)
        {
            // Cancellation is checked once on entry, before the arguments are validated; after
            // this point it is observed only through the token passed to each call.
            cancellationToken.ThrowIfCancellationRequested();

            // RowId is read with .Value in every save call below, so a null RowId is rejected here
            // rather than failing partway through the loop.
            ArgumentNullException.ThrowIfNull(workflowRecord, nameof(workflowRecord));
            ArgumentNullException.ThrowIfNull(workflowRecord.RowId, nameof(workflowRecord.RowId));

            // Keeps datatypes whose key trigger is Report or OnDemand and that have a collect
            // action, then keeps those whose OnDemandSnapshot contains every bit of snapShotFlags.
            // With Enum.HasFlag, a request for two combined bits matches an action carrying both
            // but not one carrying only one of them, and a zero-valued flags argument matches
            // every action. The query is deferred and runs when the loop enumerates it.
            IEnumerable<TelemetryInstrumentationDatatypeCollectAction> onDemandDataTypes =
                  workflow.Telemetry.Instrumentation.Datatypes.Where(
                     d => (d.Key.Trigger == CollectionTrigger.Report || d.Key.Trigger == CollectionTrigger.OnDemand)
                       && d.Value.HasCollectAction
                     ).Select(d => d.Value.Collect).Where(d => d.OnDemandSnapshot.HasFlag(snapShotFlags));

            // Each datatype gets its own try block, so a failure is recorded against that datatype
            // and the loop moves on. An OperationCanceledException from the collect or save call
            // is caught here too and recorded like any other failure.
            foreach (TelemetryInstrumentationDatatypeCollectAction? action in onDemandDataTypes)
            {
                try
                {
                    _log?.Trace($"{nameof(CollectOnDemandDatatypeItemsAsync)}({snapShotFlags}): Collecting on demand data for {action.DatatypeMetadata.Name}");

                    // Collects all items of the datatype (ItemId.All) and returns pairs of row id
                    // and item; only the row ids are used below.
                    List<(long, ICollectionDatatypeItem)> datatypeItems = await _instrumentationCRH.CollectDatatypeAndRowIdsAsync(clientAppId, action.DatatypeMetadata.DatatypeId, itemId: ItemId.All, cancellationToken).ConfigureAwait(false);

                    // A null or empty result skips the save entirely, so no result entry is
                    // written for this datatype, unlike the retrieve methods, which save even an
                    // empty list.
                    if (datatypeItems == null || datatypeItems.Count() == 0)
                    {
                        continue;
                    }

                    // The projection is lazy and is enumerated by the save call that consumes it.
                    IEnumerable<long> dataItemsRowIds = datatypeItems.Select(item => item.Item1);

                    _log?.Trace($"{nameof(CollectOnDemandDatatypeItemsAsync)}({snapShotFlags}): Saving on demand data for {action.DatatypeMetadata.Name}");
                    // save the retrieved items (row ids)
                    await _dataManager.SaveRequestedInstrumentationResultsAsync(workflowRecord.RowId.Value, dataItemsRowIds, action.DatatypeMetadata.DatatypeId, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // The null-conditional operator skips the whole Trace(...).Debug(ex) chain
                    // when _log is null; otherwise the message goes to trace and the exception
                    // details to debug.
                    _log?.Trace($"{nameof(CollectOnDemandDatatypeItemsAsync)}({snapShotFlags}): Failed to collect on demand data for {action.DatatypeMetadata.Name} with exception message: {ex.Message}").Debug(ex);

                    // Records the exception against this workflow record and datatype. If this
                    // save itself throws, the exception leaves the method and the remaining
                    // datatypes are not processed.
                    await _dataManager.SaveRequestedDatatypeExceptionAsync(workflowRecord.RowId.Value, action.DatatypeMetadata.DatatypeId, ex, cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Runs the analyzers for the workflow
        /// </summary>
        private async Task RunAnalysesAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, Workflow workflow, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            ArgumentNullException.ThrowIfNull(workflowRecord, nameof(workflowRecord));
            ArgumentNullException.ThrowIfNull(workflowRecord.RowId, nameof(workflowRecord.RowId));

            // Process all analysis types with an analysis action
            IEnumerable<TelemetryAnalyticsDatatypeAnalyzeAction> analysisDatatypes = workflow.Telemetry.Analytics.Datatypes.Analysis.Where(d => d.HasAnalyzeAction).Select(d => d.Analyze);
            // Only analysis datatypes with an analyze action are run. A throw from one is recorded
            // for that datatype and the loop continues with the next.
            foreach (TelemetryAnalyticsDatatypeAnalyzeAction analyzeAction in analysisDatatypes)
            {
                try
                {
                    _log?.Trace($"{nameof(RunAnalysesAsync)}: Running analysis for {analyzeAction.DatatypeMetadata.Name}");

                    // The asynchronous result sequence is drained into a list so the analysis runs
                    // to completion before the next datatype starts. The items are only counted
                    // here; their row ids are fetched later by RetrieveAnalysisDatatypeItemsAsync.
                    // Start and End are passed as stored, whereas the retrieve methods convert the
                    // range with ToUniversalTime.
                    List<IAnalysisDatatypeItem> analysisDatatypeItems = await _analyticsCRH.RunCustomAnalysisAsync
                    (
                                    clientAppId,
                                    analyzeAction.DatatypeMetadata.DatatypeId,
                                    itemId: ItemId.All,
                                    fromTime: analyzeAction.TimeRange.Start,
                                    toTime: analyzeAction.TimeRange.End,
                                    cancellationToken
                        ).ToListAsync(cancellationToken).ConfigureAwait(false);


                    // Count() on a List reads its Count property, so the materialised results are
                    // not enumerated again.
                    _log?.Trace($"{nameof(RunAnalysesAsync)}: Finished running analysis for {analyzeAction.DatatypeMetadata.Name} with {analysisDatatypeItems.Count()} results.");
                }
                catch (Exception ex)
                {
                    // Same per-datatype failure handling as the on-demand collection: log, then
                    // record the exception so this datatype is marked failed.
                    _log?.Trace($"{nameof(RunAnalysesAsync)}: Failed to run analysis {analyzeAction.DatatypeMetadata.Name} with exception message: {ex.Message}").Debug(ex);

                    // save the exception to fail this request/datatype
                    await _dataManager.SaveRequestedDatatypeExceptionAsync(workflowRecord.RowId.Value, analyzeAction.DatatypeMetadata.DatatypeId, ex, cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Runs the default alert for the workflow
        /// </summary>
        private async Task RunDefaultAlertsAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, Workflow workFlow, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            ArgumentNullException.ThrowIfNull(workflowRecord, nameof(workflowRecord));
            ArgumentNullException.ThrowIfNull(workflowRecord.RowId, nameof(workflowRecord.RowId));

            // Process all alert types with a compute action
            IEnumerable<TelemetryAnalyticsDatatypeComputeAction> alertDatatypes = workFlow.Telemetry.Analytics.Datatypes.Alert.Where(d => d.HasComputeAction).Select(d => d.Compute);
            // Iterates only alert datatypes that have a compute action; monitor and retrieve
            // actions are handled in RetrieveAlertsDatatypeItemsAsync.
            foreach (TelemetryAnalyticsDatatypeComputeAction computeAlertActionInstruction in alertDatatypes)
            {
                try
                {
                    _log?.Trace($"{nameof(RunDefaultAlertsAsync)}: Computing alerts for {computeAlertActionInstruction.DatatypeMetadata.Name}");
                    // The returned alert items are counted for the log and not saved here; their
                    // row ids are collected later by RetrieveAlertsDatatypeItemsAsync.
                    var alertDatatypeItems = await _analyticsCRH.RunDefaultAlertAsync(
                                                                  clientAppId,
                                                                  computeAlertActionInstruction.DatatypeMetadata.DatatypeId,
                                                                  itemId: ItemId.All,
                                                                  fromTime: computeAlertActionInstruction.TimeRange.Start,
                                                                  toTime: computeAlertActionInstruction.TimeRange.End,
                                                                  cancellationToken
                                             ).ConfigureAwait(false);

                    _log?.Trace($"{nameof(RunDefaultAlertsAsync)}: Finishing Computing alerts data for {computeAlertActionInstruction.DatatypeMetadata.Name} with {alertDatatypeItems.Count()} results.");
                }
                catch (Exception ex)
                {
                    // Logged at error level, unlike the trace-plus-debug pattern in the other two
                    // run methods, before the exception is recorded for this datatype.
                    _log?.Error(ex, $"{nameof(RunDefaultAlertsAsync)}: Error computing alerts for {computeAlertActionInstruction.DatatypeMetadata.Name}");

                    // save the exception to fail this request/datatype
                    await _dataManager.SaveRequestedDatatypeExceptionAsync(workflowRecord.RowId.Value, computeAlertActionInstruction.DatatypeMetadata.DatatypeId, ex, cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Gets the data row ids and saves them for the requested instrumentation datatypes
        /// </summary>
        private async Task RetrieveInstrumentationDatatypeItemsAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, Workflow workflow, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            ArgumentNullException.ThrowIfNull(workflowRecord, nameof(workflowRecord));
            ArgumentNullException.ThrowIfNull(workflowRecord.RowId, nameof(workflowRecord.RowId));

            // Takes every instrumentation datatype regardless of trigger, including Report and
            // OnDemand ones that the on-demand step has already handled.
            IEnumerable<TelemetryInstrumentationDatatypeActions> instrumentationDatatypes = workflow.Telemetry.Instrumentation.Datatypes.Select(d => d.Value);

            // There is no try block in this loop, so an exception from any retrieval or save ends
            // the method and the datatypes after it are not saved.
            foreach (var datatype in instrumentationDatatypes)
            {
                // A new list per datatype collects row ids from both the collect and retrieve
                // actions before a single save.
                var rowIds = new List<long>();

                // process the collect action (which includes all steps - collect, analyze, alert and retrieve)
                if (datatype.HasCollectAction)
                {
                    // Only collect actions whose OnDemandSnapshot is exactly None are retrieved
                    // here. Any action with a snapshot flag set adds nothing to the list, leaving
                    // those ids to CollectOnDemandDatatypeItemsAsync.
                    TelemetryInstrumentationDatatypeCollectAction collectAction = datatype.Collect;

                    // NOTE: Since the on demand instrumentation collection are always collected before the analyses
                    //       we can ignore them here.
                    if (collectAction.OnDemandSnapshot == TelemetryInstrumentationCollectOnDemandSnapshotFlags.None)
                    {
                        _log?.Trace($"{nameof(RetrieveInstrumentationDatatypeItemsAsync)}: Retrieving collection datatype for {collectAction.DatatypeMetadata.Name} with Collect action.");
                        // The ForClient variant takes no retrieval option; the time range is
                        // converted to UTC first.
                        rowIds.AddRange(await _instrumentationCRH.RetrieveCollectionDataRowIdsForClientAsync(clientAppId, collectAction.DatatypeMetadata.DatatypeId,
                                                                                                             itemId: ItemId.All, collectAction.TimeRange.ToUniversalTime(), cancellationToken).ConfigureAwait(false));
                    }
                }

                // process the retrieve action
                if (datatype.HasRetrieveAction)
                {
                    TelemetryInstrumentationDatatypeRetrieveAction retrieveAction = datatype.Retrieve;

                    _log?.Trace($"{nameof(RetrieveInstrumentationDatatypeItemsAsync)}: Retrieving collection datatype for {retrieveAction.DatatypeMetadata.Name} with Retrieve action.");
                    // The retrieve action passes its own RetrievalOption, and its ids are appended
                    // after any ids from the collect action.
                    rowIds.AddRange(await _instrumentationCRH.RetrieveCollectionDataRowIdsAsync(clientAppId, retrieveAction.DatatypeMetadata.DatatypeId,
                                                                                              itemId: ItemId.All,
                                                                                              retrieveAction.TimeRange.ToUniversalTime(),
                                                                                              retrieveAction.RetrievalOption,
                                                                                              cancellationToken).ConfigureAwait(false));
                }

                // The logged count is taken before duplicates are removed. If collect returns 5
                // and 7 and retrieve returns 7 and 9, the log reports 4 results while the save
                // below stores 5, 7 and 9. An empty list is still passed to the save.
                _log?.Trace($"{nameof(RetrieveInstrumentationDatatypeItemsAsync)}: Saving retrieved collection datatype for {datatype.DatatypeMetadata.Name} with {rowIds.Count} results.");
                // save the retrieved items (row ids)
                await _dataManager.SaveRequestedInstrumentationResultsAsync(workflowRecord.RowId.Value, rowIds.Distinct(), datatype.DatatypeMetadata.DatatypeId, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Gets the data row ids and saves them for the requested analysis datatypes
        /// </summary>
        private async Task RetrieveAnalysisDatatypeItemsAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, Workflow workflow, CancellationToken cancellationToken)
        {
            // Same entry checks as the other steps; the save below depends on RowId having a
            // value.
            cancellationToken.ThrowIfCancellationRequested();

            ArgumentNullException.ThrowIfNull(workflowRecord, nameof(workflowRecord));
            ArgumentNullException.ThrowIfNull(workflowRecord.RowId, nameof(workflowRecord.RowId));

            // All analysis datatypes are visited, including those without an analyze action, so a
            // datatype with only a retrieve action still gets a save.
            IEnumerable<TelemetryAnalyticsDatatypeActions> analysisDatatypes = workflow.Telemetry.Analytics.Datatypes.Analysis;

            // As in the instrumentation retrieval, an exception here is not caught per datatype
            // and ends the whole step.
            foreach (var datatype in analysisDatatypes)
            {
                // Collects row ids from the analyze and retrieve actions of one datatype before
                // saving them together.
                var rowIds = new List<long>();

                // Process the custom analysis for a datatype (it happens after the analyzer ran
                if (datatype.HasAnalyzeAction)
                {
                    TelemetryAnalyticsDatatypeAnalyzeAction analyzeAction = datatype.Analyze;

                    _log?.Trace($"{nameof(RetrieveAnalysisDatatypeItemsAsync)}: Retrieving analysis datatype for {analyzeAction.DatatypeMetadata.Name} with Analyze action.");
                    // For analyze actions, the ForClient lookup runs with
                    // TelemetryAnalyticsRetrievalOption.None over the action's UTC time range,
                    // returning the row ids that the earlier analysis run produced.
                    rowIds.AddRange(await _analyticsCRH.RetrieveAnalysisDataRowIdsForClientAsync
                        (   clientAppId, 
                            analyzeAction.DatatypeMetadata.DatatypeId, 
                            itemId: ItemId.All,
                            analyzeAction.TimeRange.ToUniversalTime(), 
                            TelemetryAnalyticsRetrievalOption.None, 
                            cancellationToken ).ConfigureAwait(false)
                        );
                }

                // The retrieve action uses its configured RetrievalOption and the non-ForClient
                // lookup.
                if (datatype.HasRetrieveAction)
                {
                    TelemetryAnalyticsDatatypeRetrieveAction retrieveAction = datatype.Retrieve;
                    _log?.Trace($"{nameof(RetrieveAnalysisDatatypeItemsAsync)}: Retrieving analysis datatype for {retrieveAction.DatatypeMetadata.Name} with Retrieve action.");

                    // Ids from this lookup are appended to those from the analyze action; any
                    // overlap is removed by Distinct at save time.
                    rowIds.AddRange(await _analyticsCRH.RetrieveAnalysisDataRowIdsAsync
                        (   clientAppId, 
                            retrieveAction.DatatypeMetadata.DatatypeId, 
                            itemId: ItemId.All,
                            retrieveAction.TimeRange.ToUniversalTime(), 
                            retrieveAction.RetrievalOption, 
                            cancellationToken )
                            .ConfigureAwait(false));
                }

                // The count includes duplicates, while the save below receives only distinct ids.
                _log?.Trace($"{nameof(RetrieveAnalysisDatatypeItemsAsync)}: Saving retrieved analysis datatype for {datatype.DatatypeMetadata.Name} with {rowIds.Count} results.");
                // save the retrieved items (row ids)
                await _dataManager.SaveRequestedAnalysisResultsAsync(workflowRecord.RowId.Value, rowIds.Distinct(), datatype.DatatypeMetadata.DatatypeId, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Gets the data row ids and saves them for the requested alert datatypes
        /// </summary>
        private async Task RetrieveAlertsDatatypeItemsAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, Workflow workflow, CancellationToken cancellationToken)
        {
            // Same entry checks as the other steps.
            cancellationToken.ThrowIfCancellationRequested();

            ArgumentNullException.ThrowIfNull(workflowRecord, nameof(workflowRecord));
            ArgumentNullException.ThrowIfNull(workflowRecord.RowId, nameof(workflowRecord.RowId));

            // All alert datatypes are visited, and up to three actions (monitor, compute,
            // retrieve) can each contribute ids to one save.
            IEnumerable<TelemetryAnalyticsDatatypeActions> alertDatatypes = workflow.Telemetry.Analytics.Datatypes.Alert;

            // No per-datatype catch: a failing lookup or save stops the remaining alert datatypes.
            foreach (var datatype in alertDatatypes)
            {
                // One list per datatype gathers the ids from every action present.
                var rowIds = new List<long>();

                // Process monitoring alert for a datatype
                if (datatype.HasMonitorAction)
                {
                    // Monitor and compute actions both use the ForClient lookup with
                    // RetrievalOption.None, each with its own time range converted to UTC.
                    TelemetryAnalyticsDatatypeMonitorAction monitorAction = datatype.Monitor;

                    _log?.Trace($"{nameof(RetrieveAlertsDatatypeItemsAsync)}: Retrieving alert datatype for {monitorAction.DatatypeMetadata.Name} for monitor action");
                    // The monitor action's ids come first in the list.
                    rowIds.AddRange(await _analyticsCRH.RetrieveAlertDataRowIdsForClientAsync(clientAppId, monitorAction.DatatypeMetadata.DatatypeId,
                                                                                              itemId: ItemId.All, monitorAction.TimeRange.ToUniversalTime(),
                                                                                              TelemetryAnalyticsRetrievalOption.None, cancellationToken).ConfigureAwait(false));
                }

                // Process computed alert for a datatype
                if (datatype.HasComputeAction)
                {
                    // The compute action's ids are appended; if its time range overlaps the
                    // monitor range, the same id can appear twice until Distinct removes it.
                    TelemetryAnalyticsDatatypeComputeAction computeAction = datatype.Compute;

                    _log?.Trace($"{nameof(RetrieveAlertsDatatypeItemsAsync)}: Retrieving alert datatype for {datatype.DatatypeMetadata.Name} for compute action");
                    rowIds.AddRange(await _analyticsCRH.RetrieveAlertDataRowIdsForClientAsync(clientAppId, computeAction.DatatypeMetadata.DatatypeId,
                                                                                              itemId: ItemId.All, computeAction.TimeRange.ToUniversalTime(),
                                                                                              TelemetryAnalyticsRetrievalOption.None, cancellationToken).ConfigureAwait(false));
                }

                // Only the retrieve action honours a configured RetrievalOption, through the
                // non-ForClient lookup.
                if (datatype.HasRetrieveAction)
                {
                    TelemetryAnalyticsDatatypeRetrieveAction retrieveAction = datatype.Retrieve;

                    _log?.Trace($"{nameof(RetrieveAlertsDatatypeItemsAsync)}: Retrieving alert datatype for {retrieveAction.DatatypeMetadata.Name} for retrieve action");
                    // Ids from this lookup are appended after the monitor and compute ids.
                    rowIds.AddRange(await _analyticsCRH.RetrieveAlertDataRowIdsAsync(clientAppId, retrieveAction.DatatypeMetadata.DatatypeId,
                                                                                     itemId: ItemId.All,
                                                                                     retrieveAction.TimeRange.ToUniversalTime(),
                                                                                     retrieveAction.RetrievalOption,
                                                                                     cancellationToken).ConfigureAwait(false));
                }

                // The logged count is the combined total before duplicates are removed. For
                // example, monitor ids 1 and 2 plus compute ids 2 and 3 log 4 results, but 1, 2
                // and 3 are saved.
                _log?.Trace($"{nameof(RetrieveAlertsDatatypeItemsAsync)}: Saving retrieved alert datatype for {datatype.DatatypeMetadata.Name} with {rowIds.Count} results.");
                // save the retrieved items (row ids)
                await _dataManager.SaveRequestedAlertResultsAsync(workflowRecord.RowId.Value, rowIds.Distinct(), datatype.DatatypeMetadata.DatatypeId, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
