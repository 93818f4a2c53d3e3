/*
 * Manages instrumentation data in a native data store: it creates the tables for datatypes,
 * schedule requests, results, requesting app ids and collection SMI policies, then writes requests
 * and reads results against them. A periodic cleanup first rewrites the SMI policy table from the
 * current effective policy, then deletes requests and results at or before a retention cutoff.
 * Results are read as a stream filtered by datatype, an inclusive time range and an optional item,
 * and result rows map back to datatype items through a set of parse helpers. Streaming
 * subscriptions are held in two shared maps that must be updated together. Initialization finishes
 * only after the base manager and the notification support report they are ready.
 */
using System.Data;
using System.Runtime.CompilerServices;

using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

using IDataReader = Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataReader;

namespace Torritix.TechHub.DataManager;

public sealed partial class InstrumentationDataManager : BaseDataManager, IDataManager
{
    public Task UnsubscribeFromDatatypeAsync(DatatypeSubscriptionId subscriptionId, CancellationToken ct)
    {
        // Remove with an out value takes the entry and its (datatype, observer) pair in one step,
        // so an unknown or already removed id throws; calling this twice for one subscription
        // fails the second time.
        if (!_privateStreamingSubscriptions!.Remove(subscriptionId, out var sub))
        {
            throw new InvalidOperationException($"No subscription found for {subscriptionId}");
        }

        var (datatypeId, observer) = sub;
        // The observer is also dropped from the per-datatype list so the two maps stay consistent
        // and it stops receiving that datatype's data; the work is synchronous, hence the
        // completed task.
        _privateStreaming![datatypeId].Remove(observer);

        return Task.CompletedTask;
    }

    protected override async Task PeriodicCleanupAsync(CancellationToken ct)
    {
        // Cancellation is checked before any database work starts, so a cancelled run changes
        // nothing.
        ct.ThrowIfCancellationRequested();

        // The policy refresh logs and swallows its own failures, so expiry deletion below still
        // runs when it fails.
        await PopulateCollectionSmiPoliciesTableAsync(ct).ConfigureAwait(false);

        // One cutoff serves both deletions; for example, with a 7-day retention and a current time
        // of the 10th at noon, rows dated on or before the 3rd at noon are deleted.
        var expiryDateTime = DateTimeOffset.UtcNow.Subtract(_retentionDuration);

        // Requests are judged by their Expires column, so a request goes only once it has been
        // expired for the whole retention period.
        await RemoveExpiredRequestsAsync(expiryDateTime, ct).ConfigureAwait(false);
        // Results are judged by their Timestamp column instead, measured against the same cutoff.
        await RemoveOldResultsAsync(expiryDateTime, ct).ConfigureAwait(false);
    }

    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        return await _notificationSupport.GetCurrentInitializationStateAsync();
    }

    protected override async Task OnInitializationCompleteAsync(CancellationToken ct)
    {
        // Completion waits until the notification support has started, so callers of
        // initialization do not proceed before notifications can be delivered.
        await _notificationSupport.WaitUntilStartedAsync(ct)
            .ConfigureAwait(false);
    }

    private async Task RemoveExpiredRequestsAsync(DateTimeOffset expiryDateTime, CancellationToken ct)
    {
        var timestampParameter = await CreateParameterAsync("Expires", expiryDateTime, ct);
        // The "<=" operator makes the cutoff inclusive; this log line is written even when nothing
        // was deleted, unlike the result deletion below.
        var rowsAffected = await _scheduleRequests!.DeleteRecordAsync(timestampParameter, "<=", cancellationToken: ct);

        _log.Debug($"Removed {rowsAffected} request(s) created before or on {expiryDateTime}");
    }

    private async Task RemoveOldResultsAsync(DateTimeOffset expiryDateTime, CancellationToken ct)
    {
        var timestampParameter = await CreateParameterAsync("Timestamp", expiryDateTime, ct);
        var rowsAffected = await _instrumentationResults!.DeleteRecordAsync(timestampParameter, "<=", cancellationToken: ct);

        if (rowsAffected > 0)
        {
            _log.Debug($"Removed {rowsAffected} result(s) created before or on {expiryDateTime}");
        }
    }

    /// <summary>
    /// Builds one parameter per ScheduleRequests column, named to match the schema in
    /// CreateInstrumentationTablesAsync, and returns the count from CreateRecordAsync.
    /// </summary>
    private async Task<int> CreateCollectionRequestAsync(CollectionRequestData request, CancellationToken ct)
    {
        var clientAppIdParameter = await CreateParameterAsync("ClientAppId", request.ClientAppId, ct);
        var datatypeIdParameter = await CreateParameterAsync("DatatypeId", request.DatatypeId, ct);
        var itemIdParameter = await CreateParameterAsync("ItemId", request.ItemId, ct);
        var requestIdParameter = await CreateParameterAsync("RequestId", request.RequestId, ct);
        var receivedParameter = await CreateParameterAsync("Received", request.Received, ct);
        var expiresParameter = await CreateParameterAsync("Expires", request.Expires, ct);
        var intervalParameter = await CreateParameterAsync("Interval", request.Interval, ct);
        var durationParameter = await CreateParameterAsync("Duration", request.Duration, ct);

        var parameters = new[]
        {
            clientAppIdParameter,
            datatypeIdParameter,
            itemIdParameter,
            requestIdParameter,
            receivedParameter,
            expiresParameter,
            intervalParameter,
            durationParameter
        };

        // Only the insert is guarded: any exception from it, cancellation included, is logged and
        // rethrown wrapped in DtpException, while failures while building parameters propagate
        // unwrapped.
        try
        {
            return await _scheduleRequests!.CreateRecordAsync(parameters, ct);
        }
        catch (Exception ex)
        {
            _log.Error($"Failed to create a record for request {request.RequestId}")
                .Debug(ex);

            throw new DtpException(ex);
        }
    }

    #region Table Schemas and Data Manager Initialization

    private async Task CreateInstrumentationTablesAsync(CancellationToken ct)
    {
        // With OpenedOrCreated, existing tables are reopened and missing ones created, so this
        // runs on every start without losing stored rows.
        const CreationDisposition disposition = CreationDisposition.OpenedOrCreated;

        // The disposable logs the completion trace when the method exits, which happens on an
        // exception as well as on success.
        using var timer = new Disposable(() => { _log.Trace($"Created instrumentation tables"); });

        _log.Trace($"Creating instrumentation tables");

        var datatypesColumns = new[]
        {
            new ColumnInfo("DatatypeId", typeof(Guid), ColumnConstraint.Primary),
            new ColumnInfo("Name", typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo("Version", typeof(Version), ColumnConstraint.NotNull),
            new ColumnInfo("State", typeof(int), ColumnConstraint.NotNull)
        };

        _datatypes = await _nativeDataStore.CreateTableAsync(
            "InstrumentationDatatypes",
            new VersionInfo(0, 0, 0, 4),
            datatypesColumns,
            disposition,
            ct);

        // ItemId is nullable here; ItemIdFromString turns a blank value back into ItemId.All when
        // rows are read.
        var schedulingColumns = new[]
        {
            new ColumnInfo("RequestId", typeof(Guid), ColumnConstraint.Primary),
            new ColumnInfo("ClientAppId", typeof(Guid), ColumnConstraint.NotNull),
            new ColumnInfo("DatatypeId", typeof(Guid), ColumnConstraint.NotNull),
            new ColumnInfo("ItemId", typeof(string), ColumnConstraint.Nullable),
            new ColumnInfo("Received", typeof(DateTimeOffset), ColumnConstraint.NotNull),
            new ColumnInfo("Expires", typeof(DateTimeOffset), ColumnConstraint.NotNull),
            new ColumnInfo("Interval", typeof(TimeSpan), ColumnConstraint.NotNull),
            new ColumnInfo("Duration", typeof(TimeSpan), ColumnConstraint.NotNull)
        };

        _scheduleRequests = await _nativeDataStore.CreateTableAsync(
            "ScheduleRequests",
            new VersionInfo(0, 0, 0, 4),
            schedulingColumns,
            disposition,
            ct);


        // Id is the row key that InstrumentationRequestingAppIds refers to through its
        // InstrumentationResultsRowId column.
        var resultColumns = new[]
        {
            new ColumnInfo("Id", typeof(long), ColumnConstraint.Primary),
            new ColumnInfo("DatatypeId", typeof(Guid), ColumnConstraint.NotNull),
            new ColumnInfo("ItemId", typeof(string), ColumnConstraint.Nullable),
            new ColumnInfo("Value", typeof(byte[]), ColumnConstraint.Nullable),
            new ColumnInfo("Timestamp", typeof(DateTimeOffset), ColumnConstraint.NotNull),
            new ColumnInfo("TimeZoneOffset", typeof(TimeSpan), ColumnConstraint.NotNull),
            new ColumnInfo("Interval", typeof(TimeSpan), ColumnConstraint.Nullable),
            new ColumnInfo("CollectionId", typeof(Guid), ColumnConstraint.NotNull),
            new ColumnInfo("PluginId", typeof(Guid), ColumnConstraint.NotNull),
            new ColumnInfo("PluginVersion", typeof(string), ColumnConstraint.NotNull)
        };

        _instrumentationResults = await _nativeDataStore.CreateTableAsync(
            "InstrumentationResults",
            new VersionInfo(0, 0, 0, 9),
            resultColumns,
            disposition,
            ct);

        // Links client apps to the result rows they requested, allowing several apps per result
        // row.
        var requestingAppIdsColumns = new[]
        {
            new ColumnInfo("ClientAppId", typeof(Guid), ColumnConstraint.NotNull),
            new ColumnInfo("InstrumentationResultsRowId", typeof(long), ColumnConstraint.NotNull)
        };

        _requestingAppIds = await _nativeDataStore.CreateTableAsync(
            "InstrumentationRequestingAppIds",
            new VersionInfo(0, 0, 0, 1),
            requestingAppIdsColumns,
            disposition,
            ct);

        // These parameters only name the index columns; their values are null and they are never
        // used as filters.
        var clientAppIdParameter = await CreateParameterAsync("ClientAppId", null, DbType.AnsiString, ct);
        var instrumentationResultsRowIdParameter = await CreateParameterAsync("InstrumentationResultsRowId", null, DbType.AnsiString, ct);

        IDbDataParameter[] indexes =
        [
            clientAppIdParameter,
            instrumentationResultsRowIdParameter
        ];

        // A single index covers the app id and result row id pair.
        await _requestingAppIds.AddIndexAsync(indexes, UniqueIndexBehavior.Ignore, ct);

        // Configuration profiles are stored through _dataStore rather than _nativeDataStore, under
        // the "Instrumentation" name.
        _configurationProfiles = await ConfigurationProfileDataManagerHelper.CreateAsync(_dataStore, _log, "Instrumentation", ct);

        // All policy columns, the TimeStamp included, are stored as strings.
        var collectionPoliciesColumns = new[]
        {
            new ColumnInfo("TimeStamp", typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo("Version", typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo("Model", typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo("SmiAction", typeof(string), ColumnConstraint.NotNull),
            new ColumnInfo("BiosVersion", typeof(string), ColumnConstraint.NotNull),
        };

        _collectionSmiPolicies = await _nativeDataStore.CreateTableAsync(
            "CollectionSmiPolicies",
            new VersionInfo(0, 0, 0, 4),
            collectionPoliciesColumns,
            disposition,
            ct);
    }

    private async Task AddConfigurationProfilesAsync(List<ConfigurationProfile> configProfiles, CancellationToken ct)
    {
        await _configurationProfiles!.AddConfigurationProfilesAsync(configProfiles, ct);
    }

    private async Task PopulateCollectionSmiPoliciesTableAsync(CancellationToken ct)
    {
        try
        {
            // The policy is fetched before the table is touched, so a failed fetch leaves the
            // previous rows in place; a failure after the delete can leave the table empty or only
            // partly written, and every failure is logged rather than rethrown.
            var effectivePolicy = await GetCollectionSmiPoliciesAsync(ct);
            // Called with no filter, this clears the old policy rows so the save below writes a
            // fresh copy instead of adding to them.
            await _collectionSmiPolicies!.DeleteRecordAsync(ct: ct);
            await SaveCollectionSmiPoliciesAsync(effectivePolicy, ct);

            _log.Trace(
                $"{nameof(PopulateCollectionSmiPoliciesTableAsync)}: Saved the collection policies to the database");
        }
        catch (Exception ex)
        {
            _log.Error(
                    $"Failure during updating SMI policies")
                .Debug(ex);
        }
    }

    private async Task SaveCollectionSmiPoliciesAsync(CollectionSmiPolicies? collectionSmiPolicies,
        CancellationToken ct)
    {
        // A null policy, a null platform list and an empty list all return without writing, which
        // after the delete leaves the table empty.
        if (collectionSmiPolicies?.PlatformsList?.Count is null or 0)
        {
            return;
        }

        // The loop uses the linked token from here on; its source is disposed when the method
        // returns.
        using var cts = LinkToken(ct);

        ct = cts.Token;

        foreach (var platform in collectionSmiPolicies.PlatformsList)
        {
            _log.Trace($"Saving collection SMI actions for " + platform.Model);

            foreach (var smiAction in platform.SmiActions)
            {
                // An action with no BIOS versions gets the wildcard "*" so it still produces one
                // row; this changes the caller's policy object.
                if (!smiAction.BiosVersions.Any())
                {
                    smiAction.BiosVersions = new() { "*" };
                }

                // One row is written per platform, action and BIOS version; for example, 2
                // platforms each with one action listing 3 versions give 6 rows.
                foreach (var biosVersion in smiAction.BiosVersions)
                {
                    var timestampParameter = await CreateParameterAsync("TimeStamp", collectionSmiPolicies.TimeStamp, ct);
                    var versionParameter = await CreateParameterAsync("Version", collectionSmiPolicies.Version, ct);
                    var modelParameter = await CreateParameterAsync("Model", platform.Model, ct);
                    var actionParameter = await CreateParameterAsync("SmiAction", smiAction.Action.ToString(), ct);
                    var biosVersionParameter = await CreateParameterAsync("BiosVersion", biosVersion, ct);

                    var parameters = new[]
                    {
                        timestampParameter,
                        versionParameter,
                        modelParameter,
                        actionParameter,
                        biosVersionParameter
                    };

                    // Only a return of exactly 1 counts as saved; any other count is logged as a
                    // failure and the loop carries on.
                    var didSave = await _collectionSmiPolicies!.CreateRecordAsync(parameters, ct) == 1;

                    _log.Debug(
                        $"{(didSave ? "Success" : "Failure")} saving SMI policy for {platform.Model}, BIOS {biosVersion}: {smiAction.Action}");
                }
            }
        }
    }

    #endregion

    #region Data Manager Queries

    private async Task<IDataReader> GetReaderAsync(
        DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken ct)
    {
        // Both Timestamp bounds use the same column name with different operators, so together
        // with AND they select from to to inclusive.
        var parameters = new List<(IDbDataParameter, string)>
        {
            (await CreateParameterAsync("DatatypeId", datatypeId, ct), "="),
            (await CreateParameterAsync("Timestamp", from, ct), ">="),
            (await CreateParameterAsync("Timestamp", to, ct), "<=")
        };

        // A non-specific item adds no item filter, so rows for every item of the datatype are
        // returned.
        if (itemId.IsSpecific)
        {
            parameters.Add((await CreateParameterAsync("ItemId", itemId, ct), "="));
        }

        return await _instrumentationResults!.ReadRecordStreamAsync(parameters, "AND", ct);
    }

    private static TimeSpan? ParseNullableInterval(string? s)
    {
        // Blank text means no interval; text such as "00:05:00" parses to five minutes, and
        // anything else that does not parse throws FormatException.
        if (string.IsNullOrWhiteSpace(s))
        {
            return null;
        }

        if (!TimeSpan.TryParse(s, out var ts))
        {
            throw new FormatException($"Interval column");
        }

        return ts;
    }

    private static byte[]? ParseByteArrayValue(object? s)
    {
        // A DBNull value gives null; any other value is cast directly and throws
        // InvalidCastException when it is not a byte array.
        return Convert.IsDBNull(s)
            ? null
            : (byte[])s!;
    }

    private static ItemId ItemIdFromString(string? itemId)
    {
        // A null or blank column value maps to ItemId.All, matching how rows for all items have no
        // item id.
        return !string.IsNullOrWhiteSpace(itemId)
            ? new ItemId(itemId)
            : ItemId.All;
    }

    /// <summary>
    /// Maps an InstrumentationResults row to its datatype and item, with the same columns that
    /// GetBlobFromReaderAsync reads from a reader.
    /// </summary>
    private async Task<(DatatypeId datatypeId, ICollectionDatatypeItem item)> GetCollectionDatatypeItemFromRowDataAsync(DataRow row, CancellationToken ct)
    {
        // Interval is checked for null before parsing; the CollectionId, PluginId and
        // PluginVersion columns are required, and malformed text in any of them throws instead of
        // being skipped.
        var item = new CollectionDatatypeItem
        {
            ItemId = ItemIdFromString(row.Field<string>("ItemId")),
            Timestamp = await GetTimestampWithOffsetAsync(row, ct),
            SerializedBlob = ParseByteArrayValue(row["Value"]),
            Interval = row.IsNull("Interval") ? null : ParseNullableInterval(row["Interval"].ToString()),
            CollectionId = new CollectionId(row["CollectionId"].ToString()!),
            PluginId = Guid.Parse(row["PluginId"].ToString()!),
            PluginVersion = Version.Parse(row["PluginVersion"].ToString()!),
        };

        // The datatype id is rebuilt from the DatatypeId column's string form.
        return (new DatatypeId(row["DatatypeId"].ToString()!), item);
    }

    private void OnInitializationCompleted(object? sender, InitializationStateEventArgs e)
    {
        // Forwards the state carried by the event unchanged.
        OnBaseInitialized(e.CurrentState);
    }

    /// <summary>
    /// Hands the base data manager's initialization to OnBaseInitialized: at once when the base is
    /// already initialized, else when its notification arrives.
    /// </summary>
    private async Task OnBaseInitializedAsync()
    {
        // Subscribing before the state is read means a change to initialized after the read still
        // reaches OnInitializationCompleted.
        base.InitializationStateNotification += OnInitializationCompleted;

        var state = await base.GetCurrentInitializationStateAsync().ConfigureAwait(false);
        // When the base is already initialized no event will follow, so the handler is removed and
        // OnBaseInitialized is called directly.
        if (state == InitializationState.Initialized)
        {
            base.InitializationStateNotification -= OnInitializationCompleted;
            OnBaseInitialized(state);
        }
    }

    /// <summary>
    /// Returns the exception rather than throwing it, so the caller's throw statement marks the
    /// failure point; the message names the column.
    /// </summary>
    internal static ArgumentException FailedToParseColumnException(string s)
    {
        return new ArgumentException($"Failed to parse column {s} while loading collection request");
    }

    /// <summary>
    /// Also a factory that does not throw; the field name is quoted in the message.
    /// </summary>
    internal static DataStoreException FailedToParseCollectionRequest(string field)
    {
        return new DataStoreException($"Failed to parse collection request field \"{field}\"");
    }

    #endregion
}
