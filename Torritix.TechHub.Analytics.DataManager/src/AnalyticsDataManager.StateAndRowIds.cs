namespace Torritix.TechHub.Analytics.DataManager;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Torritix.TechHub.Sdk.Metadata;

public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
{
    /// <inheritdoc />
    public async Task<int> AddCollectionAnalysisIdsAsync(AnalysisId analysisId, IEnumerable<long> rowIds, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        var paramAnalysisId = DbParameterDescriptor.Create("AnalysisId", analysisId);
        // This is a lazy projection, evaluated by the data store. All requests share one
        // AnalysisId parameter object, and an empty rowIds yields 0.
        var requests = rowIds.Select(id =>
        {
            var paramRowId = DbParameterDescriptor.Create("InstrumentationResultsRowId", id, DbType.Int64);

            return DbRequestCreateRecord.Create(paramAnalysisId, paramRowId);
        });

        // The result is the count of records the store reports as created, which may be fewer than
        // the number of rowIds.
        return (await _dataStore.CreateMultipleRecordsByReferenceAsync(AnalysisIdsReference(), requests, ct)).Count();
    }

    private async Task SaveDatatypeStateAsync(DatatypeId datatypeId, string name, Version version, DatatypeState datatypeState, CancellationToken ct)
    {
        // ensure we can respond to cancellation requests
        ct.ThrowIfCancellationRequested();

        // The linked source is disposed in finally, so the waits and store calls below are
        // cancelled either by the caller's token or by whatever LinkToken links in.
        var linkedTokenSource = LinkToken(ct);

        try
        {
            // don't allow access until data is restored
            await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token);

            var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, ct);
            var paramName = await CreateParameterAsync("Name", name, ct);
            var paramVersion = await CreateParameterAsync("Version", version, ct);

            IDbDataParameter[] parameters;

            // The state is stored as its integer value. The readers cast this Int32 back to
            // DatatypeState, so the enum's numeric values must stay stable.
            var paramState = await CreateParameterAsync("State", (int)datatypeState, DbType.Int32, ct);

            parameters = [
                paramDatatypeId,
                paramName,
                paramVersion,
                paramState
            ];

            // create records with references
            try
            {
                await _dataStore.CreateRecordByReferenceAsync(Datatypes(), parameters, linkedTokenSource.Token);
            }
            catch (Exception ex)
            {
                // The original exception is logged at debug level and wrapped in DtpException, so
                // callers see a single exception type for any store failure.
                _log.Error($"Failed to save state for datatypeId {datatypeId}")
                    .Debug(ex);

                throw new DtpException(ex);
            }

            _log.Trace($"Datatype State for {datatypeId} set to {datatypeState}");
        }
        finally
        {
            linkedTokenSource?.Dispose();
        }
    }

    /// <inheritdoc />
    public async Task SaveIfNotFoundDatatypeStateAsync(DatatypeId datatypeId, string name, Version version, DatatypeState datatypeState, CancellationToken cancellationToken)
    {
        // ensure we can respond to cancellation requests
        cancellationToken.ThrowIfCancellationRequested();

        var linkedTokenSource = LinkToken(cancellationToken);

        try
        {
            // don't allow access until data is restored
            await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token);

            var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, cancellationToken);

            IEnumerable<(IDbDataParameter parameter, string oper)> filterParams =
            [
                (paramDatatypeId, "=")
            ];

            // The filter is DatatypeId = value, with a null third argument. Only Tables[0] is used
            // from the returned data set.
            using var result = await _dataStore.ReadRecordByReferenceAsync(Datatypes(), filterParams, null, linkedTokenSource.Token);

            var dataTable = result.Tables[0];
            var count = dataTable!.Rows.Count;

            // Exactly one row means the state was already saved, so the stored value is kept and
            // the requested datatypeState is ignored. Zero rows inserts a new record. Two or more
            // rows means the table is inconsistent and a DataStoreException is thrown.
            if (count == 1)
            {
                // The stored State column holds the int cast of DatatypeState written by
                // SaveDatatypeStateAsync. It is read here only for logging.
                var state = (DatatypeState)dataTable!.AsEnumerable().First().GetIntegerField("State");

                _log.Verbose($"DatatypeId {datatypeId} has default state: {state}");
            }
            else if (count == 0)
            {
                // The linked token is passed on, so the inner save links it again and waits for
                // start a second time. That wait returns at once here because start was already
                // awaited above.
                await SaveDatatypeStateAsync(datatypeId, name, version, datatypeState, linkedTokenSource.Token);

                _log.Debug($"Datatype {datatypeId} with state {datatypeState} saved");
            }
            else
            {
                throw new DataStoreException($"An unexpected number of rows ({count}) correspond to datatypeId {datatypeId}");
            }
        }
        finally
        {
            linkedTokenSource?.Dispose();
        }
    }

    /// <inheritdoc />
    public async Task<bool> UpdateDatatypeStateAsync(DatatypeId datatypeId, DatatypeState datatypeState, CancellationToken cancellationToken)
    {
        // ensure we can respond to cancellation requests
        cancellationToken.ThrowIfCancellationRequested();

        var linkedTokenSource = LinkToken(cancellationToken);

        try
        {
            // don't allow access until data is restored
            await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token);

            var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, cancellationToken);

            IDbDataParameter[] updateParams =
            [
                await CreateParameterAsync("State", (int)datatypeState, DbType.Int32, cancellationToken)
            ];

            var rowsAffected = await _dataStore.UpdateRecordByReferenceAsync(Datatypes(), paramDatatypeId, updateParams, linkedTokenSource.Token);

            // Two or more matching rows means duplicate DatatypeId records. Every one of them has
            // now been updated, and the call still returns false.
            if (rowsAffected > 1)
            {
                _log.Warning($"Updated more than one datatype with id {datatypeId}");
            }

            // A false result covers both "no such datatype" (0 rows) and "duplicates updated"
            // (more than 1 row). Callers cannot tell them apart, apart from the warning logged
            // above.
            return rowsAffected == 1;
        }
        finally
        {
            linkedTokenSource?.Dispose();
        }
    }

    /// <inheritdoc />
    public async Task<DatatypeState> LoadDatatypeStateAsync(DatatypeId datatypeId, CancellationToken cancellationToken)
    {
        // ensure we can respond to cancellation requests
        cancellationToken.ThrowIfCancellationRequested();

        var linkedTokenSource = LinkToken(cancellationToken);

        try
        {
            // don't allow access until data is restored
            await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token);

            _log.Trace($"{nameof(LoadDatatypeStateAsync)}: Restoring datatype {datatypeId} state ...");

            var paramDatatypeId = await CreateParameterAsync("DatatypeId", datatypeId, cancellationToken);

            IEnumerable<(IDbDataParameter parameter, string oper)> filterParams =
            [
                (paramDatatypeId, "=")
            ];

            using var result = await _dataStore.ReadRecordByReferenceAsync(Datatypes(), filterParams, null, linkedTokenSource.Token);

            var dataTable = result.Tables[0];

            // An empty table maps to DatatypeState.Unknown instead of throwing. Unlike
            // SaveIfNotFoundDatatypeStateAsync, this never checks for more than one row, and when
            // several match, the first row read wins.
            if (dataTable?.Rows?.Count == 0 || dataTable?.Rows[0] == null)
            {
                // return Unknown to the device
                return DatatypeState.Unknown;
            }

            var state = (DatatypeState)dataTable.Rows[0].GetIntegerField("State");

            _log.Trace($"Datatype: {datatypeId}: State: {state}");

            return state;
        }
        finally
        {
            linkedTokenSource?.Dispose();
        }
    }

    /// <summary>
    /// Retrieve analysis data
    /// </summary>
    /// <param name="rowIds">The identifiers for paging</param>
    /// <param name="cancellationToken"></param>
    /// <returns>List of AnalysisData</returns>
    public IAsyncEnumerable<(DatatypeId datatypeId, IAnalysisDatatypeItem item)> RetrieveSavedAnalysisDataAsync(IEnumerable<long> rowIds, CancellationToken cancellationToken) =>
        RetrieveSavedDataAsync<IAnalysisDatatypeItem>(rowIds, CreateAnalysisDatatypeItemAsync, AnalysisResults(), cancellationToken);

    /// <summary>
    /// Gets a list of analysis row IDs
    /// </summary>
    /// <param name="clientAppId">The ClientAppId</param>
    /// <param name="datatypeId">The datatypeId</param>
    /// <param name="itemId">The ItemId</param>
    /// <param name="range">The time range</param>
    /// <param name="retrievalOption">ID that uses the timestamp or insertedon column for time range queries</param>
    /// <param name="cancellationToken">CancellationToken</param>
    /// <returns>ID's of the records found</returns>
    public async Task<List<long>> RetrieveAnalysisDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        // The using disposes the linked source when the method completes, after the helper has
        // finished its query.
        using var cts = LinkToken(cancellationToken);

        var ct = cts.Token;

        // we cannot query data till this DM sees the Initialized State
        // this state is signalled by FWMonitor after the dbs are connected
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        /* Must use the Timestamp column because there are many timestamp values stored in the analysis table
         * As a result when TimeRangeBasedRetrieval is set to InsertedOn, we want the analysis rows according to their analysis timestamp column,
         * but we want to make sure they were saved to TH in this Timespan
         */
        return await RetrieveDataRowIdsHelperAsync(clientAppId, datatypeId, itemId, true, [
                (await CreateParameterAsync("Timestamp", range.Start, ct).ConfigureAwait(false), ">="),
                (await CreateParameterAsync("Timestamp", range.End, ct).ConfigureAwait(false), "<=") ],
                retrievalOption,
                ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Retrieve alert data from storage
    /// </summary>
    /// <param name="rowIds">The identifiers for paging</param>
    /// <param name="cancellationToken"></param>
    /// <returns>List of AlertData</returns>
    public IAsyncEnumerable<(DatatypeId datatypeId, IAlertDatatypeItem item)> RetrieveSavedAlertDataAsync(IEnumerable<long> rowIds, CancellationToken cancellationToken) =>
        RetrieveSavedDataAsync<IAlertDatatypeItem>(rowIds, CreateAlertDatatypeItemAsync, AlertResults(), cancellationToken);

    /// <summary>
    /// Gets a list of alert row IDs
    /// </summary>
    /// <param name="clientAppId">The ClientAppId</param>
    /// <param name="datatypeId">The datatypeId</param>
    /// <param name="itemId">The ItemId</param>
    /// <param name="range">The time range</param>
    /// <param name="retrievalOption">ID that uses the timestamp or insertedon column for time range queries</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>ID's of the records found</returns>
    public async Task<List<long>> RetrieveAlertDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange range, TelemetryAnalyticsRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);

        var ct = cts.Token;

        // we cannot query data till this DM sees the Initialized State
        // this state is signalled by FWMonitor after the dbs are connected
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        /* Must use the Timestamp column because there are many timestamp values stored in the alerts table
         * As a result when TimeRangeBasedRetrieval is set to InsertedOn, we want the alert rows according to the timestamp column,
         * but we want to make sure they were saved to TH in this Timespan
         */
        var rowIds = await RetrieveDataRowIdsHelperAsync(clientAppId, datatypeId, itemId, false, [
                (await CreateParameterAsync("Timestamp", range.Start, ct).ConfigureAwait(false), ">="),
                (await CreateParameterAsync("Timestamp", range.End, ct).ConfigureAwait(false), "<=") ],
                retrievalOption,
                ct).ConfigureAwait(false);

        _log.Trace($"{nameof(RetrieveAlertDataRowIdsAsync)} {rowIds.Count} rows using the Timestamp columns: {string.Join(',', rowIds)}");

        // local alerts are transported via routing labels
        if (clientAppId == null || DatatypeMetadataVault.Alert.GetMetadata(datatypeId).AlertType != AlertType.LocalAlert)
        {
            return rowIds;
        }

        // fetch any other alerts whose alertType is of type LocalAlert.
        var moreDdpAlerts = await RetrieveDataRowIdsHelperAsync(
                                        _alertManagerAppId,
                                        datatypeId,
                                        itemId,
                                        false,
                                        [
                                           (await CreateParameterAsync("Timestamp", range.Start, ct).ConfigureAwait(false), ">="),
                                           (await CreateParameterAsync("Timestamp", range.End, ct).ConfigureAwait(false), "<=") ],
                                        retrievalOption,
                                        ct).ConfigureAwait(false);

        _log.Trace($"{nameof(RetrieveAlertDataRowIdsAsync)} {moreDdpAlerts.Count} rows using the Timestamp column: {string.Join(',', moreDdpAlerts)}");

        // Merge and return the results.
        return [.. rowIds, .. moreDdpAlerts];
    }
};
