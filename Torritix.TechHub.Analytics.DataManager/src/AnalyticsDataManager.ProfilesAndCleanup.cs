/*
 * Loads configuration profiles, reports profile state and removes stored alert and analysis
 * results whose timestamp is at or before an expiry time. Both profile methods link the caller's
 * token through LinkToken and dispose the linked source in a finally block. Each cleanup method
 * reads the expired result rows once, deletes the reference-table entries for each distinct id,
 * then deletes each result row's requesting-app-id rows before the result row itself. A failure
 * for one id or row is logged and the loop moves on, so one bad entry does not stop the rest of
 * the purge.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.Encodings.Web;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// An analytics data manager.
/// </summary>
public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager, IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDatatypeStatePersistence, IConfigurationProfilePersistence
{
    #region ConfigurationProfilePersistence

    /// <inheritdoc />
    public async Task<List<IConfigurationProfile>> LoadConfigurationProfilesAsync(CancellationToken cancellationToken)
    {
        // The linked source is disposed in the finally block whether the load returns or throws,
        // including when the readiness check below fails.
        var linked = LinkToken(cancellationToken);
        try
        {
            // Loading fails at once with PluginNotReadyException instead of waiting, unlike
            // GetProfileStateAsync, which waits for the start notification.
            if (!_baseInitialized)
            {
                throw new PluginNotReadyException("Cannot load configuration profiles without the base class initialized");
            }

            return await _configurationProfiles.LoadConfigurationProfilesAsync(linked.Token);
        }
        finally
        {
            linked.Dispose();
        }
    }

    /// <inheritdoc />
    public async Task<ProfileState> GetProfileStateAsync(ProfileId profileId, CancellationToken cancellationToken)
    {
        var linked = LinkToken(cancellationToken);
        try
        {
            // State is read only after the start notification completes, so a caller may block
            // here until the manager has started or the linked token is cancelled.
            await _notificationSupport.WaitForStartAsync(linked.Token);
            return await _configurationProfiles.GetProfileStateAsync(profileId, linked.Token);
        }
        finally
        {
            linked.Dispose();
        }
    }

    #endregion //ConfigurationProfilePersistence

    /// <summary>
    /// Handler for base classes being initialized
    /// </summary>
    /// <param name="sender"><see langword="object"/> that raised the event which in this case will be the base</param>
    /// <param name="e"><see cref="InitializationStateEventArgs"/>detailing this event</param>
    private void OnBaseInitialized(object sender, InitializationStateEventArgs e)
        => OnBaseInitialized(e.CurrentState);

    /// <inheritdoc/>
    protected override async Task OnInitializationCompleteAsync(CancellationToken ct)
    {
        // Initialization is reported as complete only once the notification support says it has
        // started; ConfigureAwait(false) keeps the continuation off the caller's context.
        await _notificationSupport.WaitUntilStartedAsync(ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Unwraps each ItemAndAppIds to its item, drops items whose AnalysisType is AlertAction and
    /// casts the rest to IDatatypeItem. The query is deferred, so it runs when the caller
    /// enumerates it. For example, three items with one AlertAction yield two.
    /// </summary>
    internal static (ItemId itemId, IEnumerable<IDatatypeItem> items) ToIdDataPair(ItemId itemId, IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> items) => (
        itemId, items.Select(x => x.Item).Where(x => x.AnalysisType != AnalysisType.AlertAction).Cast<IDatatypeItem>()
        );

    /// <summary>
    /// Retries WaitForStartAsync with no delay between attempts for as long as it throws
    /// DtpException, logging each miss at Info level. Other exception types propagate, and
    /// cancellation is checked before every attempt.
    /// </summary>
    private async Task WaitForStartBeforeCleanupAsync(CancellationToken ct)
    {
        using var _ = DebugEx.TraceEntryAndExit();

        while (true)
        {
            ct.ThrowIfCancellationRequested();
            try
            {
                await _notificationSupport.WaitForStartAsync(ct)
                    .ConfigureAwait(false);

                return;
            }
            catch (DtpException e)
            {
                _log.Info($"{nameof(AnalyticsDataManager)} not ready for cleanup: {e}");
            }
        }
    }

    private async Task CleanupAlertResultsAsync(DateTimeOffset expiryDateTime, CancellationToken ct)
    {
        using var _ = DebugEx.TraceEntryAndExit();

        ct.ThrowIfCancellationRequested();

        // Selects every AlertResults row whose Timestamp is less than or equal to the expiry; the
        // returned result is disposed when the method exits.
        using var result = await _dataStore!.ReadRecordByReferenceAsync(AlertResults(),
            new[] { (await CreateParameterAsync(AnalyticDBConstants.Timestamp_Column,
                                                expiryDateTime,
                                                ct).ConfigureAwait(false),
                    DtpDBConstantStrings.LessThanOrEqualTo) },
            cancellationToken: ct)
            .ConfigureAwait(false);

        // Only the first table of the result set is examined.
        var table = result.Tables[ArrayIndexConstants.ZeroIndex];

        // Treats a null table, null rows, zero rows or a null first row as nothing to clean, and
        // returns before any delete.
        if (table?.Rows?.Count is null or 0 || table.Rows[0] == null)
        {
            _log.Trace($"No alert result exists before {expiryDateTime}");
            return;
        }

        _log.Trace($"Cleaning-up the alert results before or on {expiryDateTime}");

        // ToList takes one snapshot of the rows, so both loops below work from the same set even
        // as rows are deleted. Id is read as long and AlertId as string.
        var infoToRemove = table.AsEnumerable().Select(r => (Id: r.Field<long>(AnalyticDBConstants.Id_Column),
                                                            AlertId: r.Field<string>(AnalyticDBConstants.AlertId_Column))).ToList();

        // Distinct deletes each alert id's reference entries once even when several result rows
        // share it. For example, rows (1,"a"), (2,"a") and (3,"b") give two deletes here and three
        // passes in the next loop.
        foreach (var alertId in infoToRemove.Select(o => o.AlertId).Distinct())
        {
            try
            {
                var alertIdParam = await CreateParameterAsync(AnalyticDBConstants.AlertId_Column,
                                alertId!,
                                ct)
                            .ConfigureAwait(false);
                var removed = await _dataStore!.DeleteRecordByReferenceAsync(AlertIdsReference(),
                    alertIdParam,
                    DtpDBConstantStrings.Equals,
                    cancellationToken: ct)
                    .ConfigureAwait(false);

                _log.Trace($"{removed} rows were deleted from the {nameof(AlertIdsReference)} table " +
                            $"({AnalyticDBConstants.AlertId_Column}: {alertId})");
            }
            catch (Exception e)
            {
                _log.Error(e, $"Error cleaning-up {nameof(AlertIdsReference)} where the " +
                        $"{AnalyticDBConstants.AlertId_Column} is {alertId}");
            }
        }

        // rowsToRemovedCount counts every attempted row; removedRowsCount counts only rows whose
        // two deletes both finished without throwing.
        var rowsToRemovedCount = 0;
        var removedRowsCount = 0;
        foreach (var rowId in infoToRemove.Select(o => o.Id))
        {
            rowsToRemovedCount++;
            try
            {
                // The requesting-app-id rows that point at this result row are deleted first. If
                // that delete throws, the AlertResults row is left in place and the row is not
                // counted as removed.
                var param = await CreateParameterAsync(AnalyticDBConstants.AlertRequestingAppIdsTable_AlertResultsRowId_Column,
                                rowId,
                                DbType.Int64,
                                ct).ConfigureAwait(false);

                //delete any AlertRequestingAppIds related to this row
                var removed = await _dataStore!.DeleteRecordByReferenceAsync(AlertRequestingAppIds(),
                    param,
                    DtpDBConstantStrings.Equals,
                    cancellationToken: ct)
                    .ConfigureAwait(false);

                _log.Trace($"{removed} rows were deleted from the {nameof(AlertRequestingAppIds)} table " +
                            $"(ResultsRowId: {rowId})");

                // The parameter is rebuilt for the Id column, so the second delete targets the
                // result row itself.
                param = await CreateParameterAsync(AnalyticDBConstants.Id_Column,
                                rowId,
                                DbType.Int64,
                                ct).ConfigureAwait(false);

                //delete the AlertResults row
                removed = await _dataStore!.DeleteRecordByReferenceAsync(AlertResults(),
                    param,
                    DtpDBConstantStrings.Equals,
                    cancellationToken: ct)
                    .ConfigureAwait(false);

                _log.Trace($"{removed} row was deleted from the {nameof(AlertResults)} table (Id: {rowId})");

                removedRowsCount++;
            }
            catch (Exception e)
            {
                _log.Error(e, $"Error cleaning-up {nameof(AlertRequestingAppIds)} and {nameof(AlertResults)} where the Id is {rowId}");
            }
        }

        // Reports successes against attempts; with three expired rows and one failing delete this
        // logs "Removed 2 of 3".
        _log.Info($"Removed {removedRowsCount} of {rowsToRemovedCount} alert result(s) created before or on " +
                    $"{expiryDateTime}");
    }

    /// <summary>
    /// Mirrors CleanupAlertResultsAsync for analysis results: same expiry filter, same empty-table
    /// guard, same order of deletes and same per-item error handling.
    /// </summary>
    private async Task CleanupAnalysisResultsAsync(DateTimeOffset expiryDateTime, CancellationToken ct)
    {
        using var _ = DebugEx.TraceEntryAndExit();

        ct.ThrowIfCancellationRequested();

        using var result = await _dataStore!.ReadRecordByReferenceAsync(AnalysisResults(),
                new[] { (await CreateParameterAsync(AnalyticDBConstants.Timestamp_Column, expiryDateTime, ct).ConfigureAwait(false),
                            DtpDBConstantStrings.LessThanOrEqualTo) },
            cancellationToken: ct).ConfigureAwait(false);

        var table = result.Tables[ArrayIndexConstants.ZeroIndex];

        if (table?.Rows?.Count is null or 0 || table.Rows[0] == null)
        {
            _log.Trace($"No analysis result exists before {expiryDateTime}");
            return;
        }

        _log.Trace($"Cleaning-up the analysis results before or on {expiryDateTime}");

        // The snapshot pairs each row's long Id with its AnalysisId so both loops below read the
        // same rows.
        var infoToRemove = table.AsEnumerable().Select(r => (Id: r.Field<long>(AnalyticDBConstants.Id_Column),
                                                            AnalysisId: r.Field<string>(AnalyticDBConstants.AnalysisId_Column))).ToList();

        // Each distinct analysis id clears its AnalysisIdsReference entries once, however many
        // expired result rows carry it.
        foreach (var analysisId in infoToRemove.Select(o => o.AnalysisId).Distinct())
        {
            try
            {
                var analysisIdParam = await CreateParameterAsync(AnalyticDBConstants.AnalysisId_Column,
                                analysisId!,
                                ct)
                            .ConfigureAwait(false);
                var removed = await _dataStore!.DeleteRecordByReferenceAsync(AnalysisIdsReference(),
                        analysisIdParam,
                        DtpDBConstantStrings.Equals,
                        cancellationToken: ct)
                    .ConfigureAwait(false);

                _log.Trace($"{removed} rows were deleted from the {nameof(AnalysisIdsReference)} table " +
                            $"({AnalyticDBConstants.AnalysisId_Column}: {analysisId})");
            }
            catch (Exception e)
            {
                _log.Error(e, $"Error cleaning-up {nameof(AnalysisIdsReference)} where the " +
                        $"{AnalyticDBConstants.AnalysisId_Column} is {analysisId}");
            }
        }

        var rowsToRemovedCount = 0;
        var removedRowsCount = 0;
        foreach (var rowId in infoToRemove.Select(o => o.Id))
        {
            rowsToRemovedCount++;
            try
            {
                // Child rows in AnalysisRequestingAppIds are matched on the results-row-id column
                // and deleted before the AnalysisResults row with the same Id.
                var param = await CreateParameterAsync(AnalyticDBConstants.AnalysisRequestingAppIdsTable_AnalysisResultsRowId_Column,
                                rowId,
                                DbType.Int64,
                                ct).ConfigureAwait(false);

                //delete any AnalysisRequestingAppIds related to this row
                var removed = await _dataStore!.DeleteRecordByReferenceAsync(AnalysisRequestingAppIds(),
                        param,
                        DtpDBConstantStrings.Equals,
                        cancellationToken: ct)
                    .ConfigureAwait(false);

                _log.Trace($"{removed} rows were deleted from the {nameof(AnalysisRequestingAppIds)} table " +
                            $"({AnalyticDBConstants.AnalysisRequestingAppIdsTable_AnalysisResultsRowId_Column}: {rowId})");

                param = await CreateParameterAsync(AnalyticDBConstants.Id_Column,
                                rowId,
                                DbType.Int64,
                                ct)
                            .ConfigureAwait(false);

                //delete the AnalysisResults row
                removed = await _dataStore!.DeleteRecordByReferenceAsync(AnalysisResults(),
                        param,
                        DtpDBConstantStrings.Equals,
                        cancellationToken: ct)
                    .ConfigureAwait(false);

                _log.Trace($"{removed} row was deleted from the {nameof(AnalysisResults)} table (Id: {rowId})");

                // Incremented only after both deletes for this row have returned.
                removedRowsCount++;
            }
            catch (Exception e)
            {
                _log.Error(e, $"Error cleaning-up {nameof(AnalysisRequestingAppIds)} and {nameof(AnalysisResults)} where the Id is {rowId}");
            }
        }

        // The logged counts cover result rows only; reference-table deletes from the first loop
        // are logged separately and are not included.
        _log.Info($"Removed {removedRowsCount} of {rowsToRemovedCount} analysis result(s) created before or on " +
                    $"{expiryDateTime}");
    }
}
