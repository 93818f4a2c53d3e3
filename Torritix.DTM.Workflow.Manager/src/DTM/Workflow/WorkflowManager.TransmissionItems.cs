using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using System.Net.NetworkInformation;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using System.Threading;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Metadata;

namespace Torritix.DTM.Workflow
{
    public partial class WorkflowManager: IAgentPlugin, IWorkflowManager, IInitializationNotificationSupport
    {


        // Left out: GetWorkflowRequestHistoryAsync stands in WorkflowManager.Queries.cs, in the form its callers match.
#if CLASHING_VERSION
        /// <summary>
        /// Nothing here runs until the caller starts enumerating. A token given through
        /// WithCancellation reaches cancellationToken because of EnumeratorCancellation.
        /// </summary>
        public async IAsyncEnumerable<WorkflowRecord> GetWorkflowRequestHistoryAsync(ClientAppId clientAppId, TimeRange timeRange, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // The linked source is disposed when enumeration ends, whether it completes, fails or
            // is disposed early.
            using var linkedTokenSource = _tokenSource.LinkToken(cancellationToken);
            var ct = linkedTokenSource.Token;
            // Checked before the wait so an already cancelled call returns at once.
            ct.ThrowIfCancellationRequested();
            // This blocks the calling thread until the plugin is initialized. No record is yielded
            // before then.
            WaitForInitialization(ct);
            await foreach (var record in _dataManager.GetWorkflowRequestHistoryAsync(clientAppId, timeRange, ct).ConfigureAwait(false))
            {
                yield return record;
            }
        }
#endif

        /// <summary>
        /// Returns three lists in the order collection, analysis, alert. They are filled one after
        /// another, never in parallel.
        /// </summary>
        public async Task<(IEnumerable<WorkflowResult<ICollectionDatatypeItem>>, IEnumerable<WorkflowResult<IAnalysisDatatypeItem>>, IEnumerable<WorkflowResult<IAlertDatatypeItem>>)> GetItemsForTransmissionAsync(ClientAppId clientAppId, WorkflowRecord workflowRecord, TelemetryTransmissionSchedule schedule, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var collectionDatatypeItems = new List<WorkflowResult<ICollectionDatatypeItem>>();
            var analysisDatatypeItems = new List<WorkflowResult<IAnalysisDatatypeItem>>();
            var alertDatatypeItems = new List<WorkflowResult<IAlertDatatypeItem>>();

            // A failure in any kind stops the kinds after it. The outer catch then returns the
            // lists as filled so far rather than throwing. This also applies to cancellation
            // raised after the first check, so callers get partial results, not an exception.
            try
            {
                // The pattern only rejects a null schedule or a null list. An empty list still
                // takes this branch and passes no ids. Select is lazy, so the ids are read only
                // when the getter enumerates them.
                if (schedule?.CollectionDatatypes?.Select(x => x.DatatypeId) is IEnumerable<DatatypeId> collectionDatatypeIds)
                {
                    try
                    {
                        // Items are copied as they stream in. If enumeration fails partway, the
                        // items already added stay in the list.
                        await foreach (var collectionDataTypeItemResult in GetCollectionDatatypeItemsAsync(clientAppId, workflowRecord.WorkflowId, collectionDatatypeIds, ct).ConfigureAwait(false))
                        {
                            collectionDatatypeItems.Add(collectionDataTypeItemResult);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the full exception, including its stack trace, then rethrows so the
                        // later kinds are skipped. The outer catch logs it a second time with the
                        // message only.
                        _log.Error($"Exception while getting collection datatype items.  Error is {ex}");
                        throw;
                    }
                }
                else
                {
                    _log.Info($"No collection data types defined for the schedule {schedule.Name}");
                }


                // Runs only if the collection step did not throw.
                if (schedule?.AnalysisDatatypes?.Select(x => x.DatatypeId) is IEnumerable<DatatypeId> analysisDatatypeIds)
                {
                    try
                    {
                        await foreach (var analysisDataTypeItemResult in GetAnalysisDatatypeItemsAsync(clientAppId, workflowRecord.WorkflowId, analysisDatatypeIds, ct).ConfigureAwait(false))
                        {
                            analysisDatatypeItems.Add(analysisDataTypeItemResult);
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error($"Exception while getting collection datatype items.  Error is {ex}");
                        throw;
                    }
                }
                else
                {
                    _log.Info($"No analysis data types defined for the schedule {schedule.Name}");
                }

                // Runs only if both earlier steps completed.
                if (schedule?.AlertDatatypes?.Select(x => x.DatatypeId) is IEnumerable<DatatypeId> alertDatatypeIds)
                {
                    try
                    {
                        await foreach (var alertDataTypeItemResult in GetAlertDatatypeItemsAsync(clientAppId, workflowRecord.WorkflowId, alertDatatypeIds, ct).ConfigureAwait(false))
                        {
                            alertDatatypeItems.Add(alertDataTypeItemResult);
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error($"Exception while getting collection datatype items.  Error is {ex}");
                        throw;
                    }
                }
                else
                {
                    _log.Info($"No analysis data types defined for the schedule {schedule.Name}");
                }
            }
            catch (Exception ex)
            {
                // The null-conditional call means a missing logger cannot make this handler throw.
                _log?.Error($"GetItemsForTransmissionAsync: Occurring exception: {ex.Message}");
            }

            return (collectionDatatypeItems, analysisDatatypeItems, alertDatatypeItems);

        }
    }
}
