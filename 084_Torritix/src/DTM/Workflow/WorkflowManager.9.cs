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
using Torritix.Client.Framework.Convenience;
using Torritix.Client.Framework.Interfaces;
using Torritix.DCF.Interfaces;
using Torritix.DCF.Impl.Data;
using Torritix.DCF.Impl.Items;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.DTM.TransmissionData;
using Torritix.DTM.TransmissionData.Datatypes;
using Torritix.DTM.TransmissionData.DataInProgress;
using Torritix.DTM.Workflow.Common;
using Torritix.DTM.Workflow.Interfaces;
using Torritix.DTM.Workflow.Processing;
using Torritix.TechHub.Platform.Common.EventBus;
using Torritix.TechHub.Sdk.Common.Communication;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Datatypes.Alerts;
using Torritix.TechHub.Common.Datatypes.Collections;
using Torritix.TechHub.Common.Datatypes.Commands;
using Torritix.TechHub.Common.Datatypes.Enums;
using Torritix.TechHub.Common.Datatypes.GenericEvents;
using Torritix.TechHub.Common.Datatypes.Interfaces;
using Torritix.TechHub.Common.EventArgs;
using Torritix.TechHub.Common.EventArgs.Security;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.ExtensionMethods;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.EventBusProvider;
using Torritix.TechHub.Common.PluginInterfaces.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.PluginInterfaces.ReturnTypes;
using Torritix.TechHub.Common.PluginInterfaces.Security;
using Torritix.TechHub.Common.PluginInterfaces.Util;
using Torritix.TechHub.Common.Security.Policy;
using Torritix.TechHub.Common.Security.Policy.Attributes;
using Torritix.TechHub.Common.Security.Policy.Enums;
using Torritix.TechHub.Common.Security.RemoteAction;
using Torritix.TechHub.Common.Security.RemoteAction.Attributes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Instrumentation.ClientRequestHandler.Common;
using Torritix.TechHub.Instrumentation.Security.Interfaces;
using Torritix.TechHub.Instrumentation.Security.Interfaces.TransitFilter;
using Torritix.TechHub.Logging;
using Torritix.TechHub.Plugin;
using Torritix.TechHub.Plugin.Attributes;
using Torritix.TechHub.Plugin.Interfaces;
using Torritix.TechHub.Sdk;
using Torritix.TechHub.Sdk.Attributes;
using Torritix.TechHub.Sdk.AdHocReport;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.CommonTypes;
using Torritix.TechHub.Sdk.Communication;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.ExtensionMethods;
using Torritix.TechHub.Sdk.Interfaces;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Sdk.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.QuickTelemetry;
using Torritix.TechHub.Sdk.Security.ServiceTag;
using Torritix.TechHub.Sdk.Utilities;
using Torritix.TechHub.Sdk.Utilities.Security;
using Torritix.TechHub.Transmission.ClientRequestHandler.Common;
using Torritix.TechHub.Sdk.Security;
using Torritix.TechHub.Utilities;
using System.Net.NetworkInformation;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Pagination;
using Torritix.DCF.Impl.ObjectSerializer;
using Torritix.TechHub.Sdk.Common.ExtensionMethods;
using Torritix.TechHub.Sdk.Common.Pagination.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using System.Threading;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Metadata;

namespace Torritix.DTM.Workflow
{
    public partial class WorkflowManager: IAgentPlugin, IWorkflowManager, IInitializationNotificationSupport
    {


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
                        await foreach (var collectionDataTypeItemResult in GetAnalysisDatatypeItemsAsync(clientAppId, workflowRecord.WorkflowId, analysisDatatypeIds, ct).ConfigureAwait(false))
                        {
                            analysisDatatypeItems.Add(collectionDataTypeItemResult);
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
                        await foreach (var collectionDataTypeItemResult in GetAlertDatatypeItemsAsync(clientAppId, workflowRecord.WorkflowId, alertDatatypeIds, ct).ConfigureAwait(false))
                        {
                            alertDatatypeItems.Add(collectionDataTypeItemResult);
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
