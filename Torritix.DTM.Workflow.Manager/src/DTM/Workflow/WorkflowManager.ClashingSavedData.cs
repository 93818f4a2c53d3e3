/*
 * Streams the saved data of a finished workflow as results grouped by datatype, and gathers that
 * data for a pending IDH transmission. The public collection method hands three data-manager
 * delegates to a generic iterator. The iterator checks the datatype filter, loads the workflow,
 * requires it to be complete and to have a row id, and fetches each datatype's row ids and
 * recorded exceptions. It then yields, per datatype, the stored items and one result for each
 * exception. GetDataForPendingIdhTransmissionAsync sorts the scheduled datatypes into collection,
 * analysis or alert retrieval and buffers every result into three lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.DTM.Workflow.Interfaces;
using Torritix.DTM.Workflow.Processing;
using Torritix.Migrations.Framework;
using Torritix.TechHub.Analytics.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Exceptions.ExtendedDatatypeExceptions.InstrumentationDatatypeProcessorExceptions;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using DTM.ConfigurationManager.Exceptions;
using DTM.ConfigurationManager.Interfaces;
using DTM.ConfigurationManager.Interfaces.TransmissionScheduling;
using DTM.DataStorageManager.Interfaces;
using DTM.DataStorageManager.Interfaces.DESCC;
using DTM.DataStorageManager.Interfaces.Exceptions;
using DTM.DataStorageManager.Interfaces.IDH;
using DTM.DataStorageManager.Interfaces.Response;
using DTM.FileScanningManager.Interfaces;
using DTM.TransmissionData.Interfaces.TelemetryTransmission;
using DTM.TransmissionDataCompressionManager.Interfaces;
using DTM.TransmissionDataEncryptionManager.Interfaces;
using DTM.TransmissionDataManager.Exceptions;
using DTM.TransmissionDataManager.Interfaces;
using DTM.TransmissionManager.Interfaces;
using DTM.Workflow.Common;
using DTM.Workflow.ExceptionTracking;
using Microsoft.Extensions.Logging;

namespace Torritix.DTM.Workflow
{
    public partial class WorkflowManager : IAgentPlugin, IFrameworkPlugin, IWorkflowManager, IInitializationNotificationSupport, IDisposable
    {
        /// <inheritdoc />
        public async IAsyncEnumerable<WorkflowResult<ICollectionDatatypeItem>> RetrieveSavedCollectedDataAsync(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId>? datatypeIds,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // The filtered lookup receives the raw Value of each DatatypeId rather than the
            // identifier objects, and stored collection items are fetched with includeDescriptions
            // set to true.
            var results = RetrieveSavedCollectedDataAsync<ICollectionDatatypeItem>(
                clientAppId,
                workflowId,
                datatypeIds,
                (rowId, datatypes, token) => _dataManager.GetCollectionDatatypeRowIdAndExceptionWithDatatypes(
                    rowId,
                    datatypes.Select(x => x.Value).ToList(),
                    token),
                (rowId, token) => _dataManager.GetCollectionDatatypeRowIdAndException(rowId, token),
                (clientAppId, rowIds, token)
                    => _dataManager.RetrieveCollectedDataByCollectionRowIdsAsync(
                        clientAppId,
                        rowIds, 
                        includeDescriptions: true,
                        token),
                cancellationToken: cancellationToken);

            // Re-yielding keeps this method a lazy async iterator, so no work and no validation
            // error happens until the caller starts enumerating; the caller's token reaches the
            // inner iterator through the EnumeratorCancellation parameter.
            await foreach (var result in results.ConfigureAwait(false))
            {
                yield return result;
            }
        }

        /// <summary>
        /// The first delegate is used when a datatype filter is given and the second when it is
        /// null; both return one tuple per datatype row, carrying a row id, an exception, or both.
        /// The third maps the collected row ids to stored items. For each datatype the output is at
        /// most one data result followed by one result per recorded exception.
        /// </summary>
        private async IAsyncEnumerable<WorkflowResult<T>> RetrieveSavedCollectedDataAsync<T>(
            ClientAppId clientAppId,
            WorkflowId workflowId,
            IEnumerable<DatatypeId>? datatypeIds,
            Func<long, IEnumerable<DatatypeId>, CancellationToken, IAsyncEnumerable<(DatatypeId datatypeId, long? rowId, Exception? exception)>>
                getDatatypeRowIdAndExceptionWithDatatypesFunc,
            Func<long, CancellationToken, IAsyncEnumerable<(DatatypeId datatypeId, long? rowId, Exception? exception)>>
                getDatatypeRowIdAndExceptionWithoutDatatypesFunc,
            Func<ClientAppId, IEnumerable<long>, CancellationToken, IAsyncEnumerable<(DatatypeId datatypeId, T datatype)>>
                retrieveSavedDataFunc,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
            where T : IDatatypeItem
        {
            // The using declaration disposes the linked source when enumeration completes or the
            // enumerator is disposed, and every data-manager call below uses its token rather than
            // the caller's.
            using var tokenSource = _tokenSource.LinkToken(cancellationToken);
            var token = tokenSource.Token;
            // Checked before any data access so an already cancelled enumeration does no work.
            token.ThrowIfCancellationRequested();

            // A null filter means every datatype recorded for the workflow; an empty filter is
            // still a filter, so the filtered lookup runs with no ids and the loop below yields
            // nothing.
            var filterDataTypes = datatypeIds != null;

            // First check to make sure that there are no duplicate datatype ids, if any, throw an ArgumentException
            if (filterDataTypes && datatypeIds!.Count() != datatypeIds!.Distinct().Count())
            {
                // Example: ids [A, B, A] give a count of 3 against 2 distinct, so this throws; as
                // this is an iterator, the exception surfaces on the first MoveNextAsync, not when
                // the method is called.
                throw new ArgumentException("Duplicate datatype identifiers", nameof(datatypeIds));
            }

            // Retrieve the workflow we will be working with
            var workflowRecord = await _dataManager.GetWorkflowAsync(workflowId, token).ConfigureAwait(false)
                ?? throw new WorkflowException($"Workflow {workflowId} does not exist");

            // Ensure the workflow is 100% complete
            EnsureWorkflowIsComplete(workflowRecord);

            // We will want out row id next
            if (workflowRecord.RowId == null)
            {
                // The workflow's row id is the key the datatype lookups need, so a workflow
                // without one cannot be read.
                throw new WorkflowException($"Workflow {workflowId} does not have a row identifier!");
            }

            // Based on the datatype filter we will use an alternate workflow retrieval function
            var allDatatypeRecords = !filterDataTypes
                ? await getDatatypeRowIdAndExceptionWithoutDatatypesFunc(
                        workflowRecord.RowId.Value,
                        token)
                    .ToListAsync(token).ConfigureAwait(false)
                : await getDatatypeRowIdAndExceptionWithDatatypesFunc(
                        workflowRecord.RowId.Value,
                        datatypeIds!,
                        token)
                    .ToListAsync(token).ConfigureAwait(false);

            // Convert it from a single list of all possible items into several sets, each linked to its associated
            // datatype identifier
            // The first stage makes a dictionary of datatype ids to their associated instances, which will be used
            // as follows:
            // - If we have search IDs, we will use this dictionary to retrieve the instances
            // - If we don't then we'll just take the keys of this dictionary
            var groupedDatatypes = allDatatypeRecords
                .GroupBy(x => x.datatypeId)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(x => (x.rowId, x.exception)));

            // With a filter, results follow the caller's order of ids; without one they follow the
            // order of the dictionary keys built from the returned records.
            foreach (var datatypeId in datatypeIds ?? groupedDatatypes.Keys)
            {
                // A requested datatype that returned no records yields a single failure result
                // instead of throwing, so the remaining datatypes are still processed.
                if (filterDataTypes && !groupedDatatypes.ContainsKey(datatypeId))
                {
                    yield return new WorkflowResult<T>(
                        datatypeId,
                        null,
                        new WorkflowException(new DtpException("Datatype could not be retrieved")));
                    // Skipping here is required, because the dictionary lookup below would throw
                    // for a missing key.
                    continue;
                }

                // Retrieve all row IDs for the datatype
                var datatypeRowIdCollection = groupedDatatypes[datatypeId];

                // Create a collection of row IDs so that we can retrieve the associated instances
                var datatypeRowIds = datatypeRowIdCollection
                    .Where(l => l.rowId.HasValue)
                    .Select(l => l.rowId!.Value);

                // Use the given function to retrieve the output datatypes based on our row IDs
                var foundDatatypes = (await retrieveSavedDataFunc(
                        clientAppId,
                        datatypeRowIds,
                        token).ToListAsync(token).ConfigureAwait(false))
                    .Where(kvp => kvp.datatype is not null && !kvp.datatype.IsEmpty())
                    .Select(kvp => kvp.datatype);

                // Determine if we got any datatypes back
                if (foundDatatypes.Any())
                {
                    // One or more datatypes were found, return it
                    yield return new WorkflowResult<T>(datatypeId, foundDatatypes, null);
                }

                // Stream any exceptions that occurred for this instance
                foreach (var exception in datatypeRowIdCollection
                             .Where(o => o.exception != null)
                             .Select(o => o.exception))
                {
                    // Exceptions are yielded after the data result, and any that is not already a
                    // WorkflowException is wrapped in one. Items that are null or report IsEmpty
                    // are dropped, and no data result is yielded when none remain. So, for
                    // example, a datatype with two stored items and one exception gives two
                    // results, while one with only empty items and no exceptions gives none.
                    yield return new WorkflowResult<T>(
                        datatypeId,
                        null,
                        exception is WorkflowException e ? e : new WorkflowException(exception!));
                }
            }
        }

        /// <summary>
        /// Each scheduled datatype goes to at most one branch, tested in order: collection first,
        /// then analysis, then alert. Analysis and alert both require the analysis processor to
        /// support the id and differ only in which schedule set contains it. A datatype listed in
        /// both sets is therefore read only as analysis data, and one that matches no branch is
        /// skipped without any result.
        /// </summary>
        private async Task<(
            IEnumerable<WorkflowResult<ICollectionDatatypeItem>> CollectedData,
            IEnumerable<WorkflowResult<IAnalysisDatatypeItem>> AnalyzedData,
            IEnumerable<WorkflowResult<IAlertDatatypeItem>> AlertData)>
            GetDataForPendingIdhTransmissionAsync(
                ClientAppId clientAppId,
                WorkflowRecord workflowRecord,
                TelemetryTransmissionSchedule schedule,
                CancellationToken cancellationToken)
        {
            // Results are fully buffered here instead of streamed, so the whole scheduled data set
            // is held in memory before the method returns.
            var collectedData = new List<WorkflowResult<ICollectionDatatypeItem>>();
            var analyzedData = new List<WorkflowResult<IAnalysisDatatypeItem>>();
            var alertData = new List<WorkflowResult<IAlertDatatypeItem>>();
            
            // Every retrieval below passes a single-element array, so the duplicate-id check in
            // the retrieval methods always passes and each datatype is read separately.
            foreach (var datatypeId in schedule.DataTypesToTransmit)
            {
                // Determine which data type we are working with

                // Collection
                if (_collectionDatatypeProcessor.DataTypesSupported.Contains(datatypeId))
                {
                    // Get all the data for this work flow/data type combination  
                    var dataCollection = RetrieveSavedCollectedDataAsync(
                            clientAppId,
                            new WorkflowId(workflowRecord.Id), 
                            new []{ datatypeId }, 
                            cancellationToken)
                        .ConfigureAwait(false);

                    // Errors raised before a datatype's results are produced, such as a missing or
                    // incomplete workflow, are not caught here and end the whole method.
                    await foreach (var item in dataCollection)
                    {
                        // This branch holds one result per stored data set or per recorded
                        // exception, so failures reach the caller as entries in the list rather
                        // than as thrown exceptions.
                        collectedData.Add(item);
                    }
                }
                
                // Analysis
                else if (_analysisDatatypeProcessor.DataTypesSupported.Contains(datatypeId)
                         && schedule.AnalysisDataTypesSupported.Contains(datatypeId))
                {
                    // Get all the data for this work flow/data type combination
                    var dataCollection = RetrieveSavedAnalyzedDataAsync(
                            clientAppId,
                            new WorkflowId(workflowRecord.Id),
                            new[] { datatypeId },
                            cancellationToken)
                        .ConfigureAwait(false);

                    // Analysis data is gathered in the same way, through the analysis retrieval
                    // method.
                    await foreach (var item in dataCollection)
                    {
                        analyzedData.Add(item);
                    }
                }
                
                // Alert
                else if(_analysisDatatypeProcessor.DataTypesSupported.Contains(datatypeId)
                        && schedule.AlertDataTypesSupported.Contains(datatypeId))
                {
                    // Get all the data for this work flow/data type combination
                    var dataCollection = RetrieveSavedAlertDataAsync(
                            clientAppId,
                            new WorkflowId(workflowRecord.Id),
                            new[] { datatypeId },
                            cancellationToken)
                        .ConfigureAwait(false);

                    // Alert data is also gathered in the same way, through the alert retrieval
                    // method.
                    await foreach (var item in dataCollection)
                    {
                        alertData.Add(item);
                    }
                }
            }
            
            // Lists whose datatypes matched no branch come back empty rather than null.
            return (collectedData, analyzedData, alertData);
        }
    }
}
