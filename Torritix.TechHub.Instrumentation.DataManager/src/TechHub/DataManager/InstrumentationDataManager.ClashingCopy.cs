using System.Data;
using System.Runtime.CompilerServices;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

using IDataReader = Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataReader;

namespace Torritix.TechHub.DataManager
{
    /// <summary>
    ///     This class represents the Instrumentation Data Manager Plugin and the primary code for executing on it. All
    ///     Instrumentation functions are expected to come through here while we may use a Data Module behind the scene.
    /// </summary>
    [DtpPlugin("{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}", "Instrumentation Data Manager Plugin",
        "Provides access to instrumentation data and entity methods")]
    [DtpPublisherAttribute]
    [PublishedInterface(new[] { typeof(IDataManager), typeof(IPrivateDataStreamingSupport) })]
    [PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Version = "3.5.13.8973",
        AllowDynamicResolving = false)]
    public sealed partial class InstrumentationDataManager : BaseDataManager, IDataManager, IPrivateDataStreamingSupport
    {
        /// <summary>
        ///     Returns all Instrumentation Data records (Metrics) associated with the given Row Ids.
        /// </summary>
        /// <param name="rowIds">
        ///     The rowIds of the collection requests to retrieve.
        /// </param>
        /// <param name="cancellationToken">
        ///     A <see cref="CancellationToken" /> that can be signaled to cancel the execution of the
        ///     function.
        /// </param>
        /// <returns>
        ///     Each <see cref="DatatypeId" /> and <see cref="ICollectionDatatypeItem" /> read for the given Row Ids.
        /// </returns>
        private async IAsyncEnumerable<(DatatypeId datatypeId, ICollectionDatatypeItem request)> RetrieveSavedCollectionDataAsync(IEnumerable<long> rowIds,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // The linked source combines the caller's token with LinkToken's own; every await
            // below uses its token, so either side can cancel the stream.
            CancellationTokenSource? tokenSource = LinkToken(cancellationToken);

            try
            {
                CancellationToken scopeToken = tokenSource.Token;

                // Wait for full engine startup to be complete.  
                await _notificationSupport.WaitForStartAsync(scopeToken);

                _log.Trace($"RetrieveSavedCollectionDataAsync: Retrieving {_instrumentationResults.TableName} rows...");

                // One parameter object is created once and reused for every row; only its Value
                // changes per row, so the criteria array below always refers to the same instance.
                IDbDataParameter parameterId = await CreateParameterAsync(nameof(InstrumentationResults.Id), 0, DbType.Int64, scopeToken).ConfigureAwait(false);

                (IDbDataParameter, string)[] queryCriteria = [(parameterId, "=")];

                // Rows are queried one at a time in the given order; a duplicate row id is read
                // and yielded again, and an empty list yields nothing after startup has completed.
                foreach (var rowId in rowIds)
                {
                    IDataReader? dataReader = null;

                    try
                    {
                        parameterId.Value = rowId;

                        dataReader = await _instrumentationResults.ReadRecordStreamAsync(queryCriteria, cancellationToken: scopeToken).ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        // Only opening the reader is wrapped; failures while reading rows or
                        // building items propagate unwrapped.
                        string error = $"{nameof(RetrieveSavedCollectionDataAsync)}: Failed to retrieve row {rowId} from {_instrumentationResults.TableName}";

                        _log.Debug(exception, error);

                        // Wrapping lets callers catch storage failures as DataStoreException while
                        // the original error stays as the inner exception.
                        throw new DataStoreException(error, exception);
                    }

                    try
                    {
                        // A row id with no matching record yields nothing and moves on to the next id.
                        while (await dataReader.ReadAsync(scopeToken).ConfigureAwait(false))
                        {
                            var response = await CreateCollectionDatatypeItemAsync(dataReader, scopeToken).ConfigureAwait(false);

                            yield return (response.datatypeId, response.item);
                        }
                    }
                    finally
                    {
                        dataReader.Dispose();
                    }

                    dataReader = null;
                }
            }
            finally
            {
                // Runs when the enumeration finishes, throws, or the consumer disposes the
                // enumerator early, so the linked source does not outlive the stream.
                tokenSource?.Dispose();
            }
        }
    }
}
