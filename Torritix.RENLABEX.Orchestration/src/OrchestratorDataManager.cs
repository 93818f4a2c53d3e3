using System.ComponentModel;
using System.Data;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using static Torritix.TechHub.Common.PluginInformation.Orchestration;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

using IDataManager = Torritix.DTM.Orchestration.IDataManager;

namespace Torritix.RENLABEX.Orchestration;

/// <summary>
///     This provides the Orchestrator Bundle Tracking to store transmission records for bundles. Note that each run of the
///     application (Embedded or stand-alone) will generate a new transmission GUID. Both the Input and Output bundle
///     information will have the same value so the records can be correlated.
/// </summary>
[DtpPlugin("{ee7a4e17-f8e0-4e69-b7c3-3ee7f245880a}", Name, Description)]
[DtpPublisher]
[PublishedInterface(typeof(IDataManager))]
[PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[DependencyKnownTypes(new[] { typeof(IDataStorePlugin) })]
public class OrchestratorDataManager : BaseDataManager, IDataManager, IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IAgentPlugin
{
    private readonly AsyncSpinLock _asyncSpinLock = new();

    private readonly InitializationNotificationSupport _notificationSupport;
    private readonly CancellationTokenSource _pluginConditionCancellation = new();
    private bool _baseInitialized;

    private bool _dataManagerConnectionLost;
    private bool _disposed;
    private bool _initialized;
    private RegisteredObject? _orchestratorBundleTransmissionHistory;

    /// <summary>
    /// The name of this plugin.
    /// </summary>
    private const string Name = "Orchestrator Data Manager Plugin";

    /// <summary>
    /// The log id of this plugin.
    /// </summary>
    private const string LogId = "OrchDataMgr";

    /// <summary>
    /// The description of this plugin.
    /// </summary>
    private const string Description = "Provides access to orchestrator bundle transmission data and entity methods";

    /// <summary>
    ///     Initializes a new instance of the <see cref="OrchestratorDataManager" /> class.
    /// </summary>
    /// <param name="agent">The agent instance.</param>
    public OrchestratorDataManager(IAgent agent)
        : base(LogId, SupportFlags.Streaming | SupportFlags.Registration, "Workflow")
    {
        // These three conditions define when this plugin reports itself initialized.
        _notificationSupport = new InitializationNotificationSupport(this, _log,
            [
                new InitializationNotificationCondition("BaseDataManager initialized", () => _baseInitialized),
                new InitializationNotificationCondition("Initialized", () => _initialized),
                new InitializationNotificationCondition(
                    $"{nameof(_orchestratorBundleTransmissionHistory)} table reference obtained",
                    () => _orchestratorBundleTransmissionHistory is not null)
            ]
        );

        // Base and own notifications are kept apart. Only the combined state from
        // _notificationSupport is forwarded to subscribers of this class.
        _notificationSupport.InitializationStateNotification +=
            (s, e) => InitializationStateNotification.SafeInvoke(s, e);

        // The base may finish initializing before this handler is attached. Subscribing first and
        // then querying the current state covers both orders. In the overlap, OnBaseInitialized
        // can run twice.
        _ = Task.Run(
            async () =>
            {
                base.InitializationStateNotification += (_, s) => OnBaseInitialized(s.CurrentState);
                if (await base.GetCurrentInitializationStateAsync().ConfigureAwait(false) ==
                    InitializationState.Initialized)
                    OnBaseInitialized(InitializationState.Initialized);
            }
        );
    }

    /// <summary>
    ///     A registered object that represents the orchestrator bundle transmission history table.
    /// </summary>
    private RegisteredObject OrchestratorBundleTransmissionHistory() =>
        _orchestratorBundleTransmissionHistory ??
        throw new NullReferenceException(nameof(_orchestratorBundleTransmissionHistory));

    /// <summary>
    ///     Handler for after the BaseDataManager is initialized.
    /// </summary>
    /// <param name="state">The current state of initialization in the <see cref="BaseDataManager" />.</param>
    private void OnBaseInitialized(InitializationState state)
    {
        // Any state other than Initialized is ignored, so _baseInitialized is never reset to false
        // here.
        if (state != InitializationState.Initialized)
            return;

        _baseInitialized = state == InitializationState.Initialized;

        // Process our required initialization tasks after the BaseDataManager has been initialized.
        _ = Task.Run(
            async () =>
            {
                try
                {
                    // The condition handler runs once before subscribing so the current store
                    // condition is captured. Only stores that publish condition changes get the
                    // handler, so no automatic table recreation happens for other stores.
                    if (_dataStore is IFrameworkPluginConditionNotification factory)
                    {
                        await DataStorePluginConditionChangeHandlerAsync().ConfigureAwait(false);
                        factory.PluginConditionChangeHandler += OnDataManagerPluginConditionChange;
                    }

                    // The table is opened or created only after the condition handler has run. If
                    // this throws, _initialized stays false and the initialization signal is never
                    // raised.
                    await CreateOrchestratorBundleTransmissionHistoryTableAsync(_tokenSource.Token)
                        .ConfigureAwait(false);

                    // Initialization is signalled only when all three conditions given to
                    // _notificationSupport hold. These are base initialized, this flag, and a
                    // non-null table reference.
                    _initialized = true;
                    if (_notificationSupport.InitializationConditionsMet())
                        _notificationSupport.SignalInitialization();
                }
                catch (Exception ex)
                {
                    _log.Error("An exception occurred while initializing OrchestratorDataManager")
                        .Debug(ex);
                }
            }
        );
    }

    /// <summary>
    ///     This handler is used to respond to data manager plugin condition changes.
    /// </summary>
    private void OnDataManagerPluginConditionChange(object? sender, EventArgs e) =>
        _ = DataStorePluginConditionChangeHandlerAsync();

    /// <summary>
    ///     Creates the orchestrator bundle transmission history table.
    /// </summary>
    private async Task CreateOrchestratorBundleTransmissionHistoryTableAsync(CancellationToken ct)
    {
        using IDisposable _ = DebugEx.TraceEntryAndExit();

        ct.ThrowIfCancellationRequested();

        // Five columns together form the primary key. TransmissionErrorState is the only column
        // outside it and may hold null.
        ColumnInfo[] columnInfo = [
            new ColumnInfo("TransmissionId", typeof(Guid), ColumnConstraint.PrimaryKey),
            new ColumnInfo("BundleId", typeof(Guid), ColumnConstraint.PrimaryKey),
            new ColumnInfo("BundleType", typeof(int), ColumnConstraint.PrimaryKey),
            new ColumnInfo("SchemaId", typeof(int), ColumnConstraint.PrimaryKey),
            new ColumnInfo("TransmissionErrorState", typeof(int), ColumnConstraint.None),
            new ColumnInfo("BundleDate", typeof(DateTimeOffset), ColumnConstraint.PrimaryKey)
        ];

        // OpenAlways opens the table if it exists and creates it otherwise. This lets the method
        // be called again after a store reconnect.
        RegisteredObject tableReference = await _dataStore.CreateTableReferenceAsync(
                "OrchestratorBundleTransmissionHistory",
                new VersionInfo(0, 0, 0, 1),
                columnInfo,
                CreationDisposition.OpenAlways,
                ct
            )
            .ConfigureAwait(false);

        // The reference is stored before the index is added. Because of this, the table-reference
        // condition is already met even if adding the index fails.
        _orchestratorBundleTransmissionHistory = tableReference;
        // The TransmissionId index is unique, so the store enforces at most one row per
        // TransmissionId. Update and delete below both select by that column alone.
        IDbDataParameter[] indexKeys = [await base.CreateParameterAsync("TransmissionId", null, DbType.Guid, ct).ConfigureAwait(false)];
        await _dataStore.AddIndexByReferenceAsync(_orchestratorBundleTransmissionHistory, indexKeys, UniqueIndexBehavior.EnforceUniqueIndex, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// This handler is used to respond to changes in the underlying IDataManager plugins condition. This is required
    /// to ensure that if the DTP is stopped any required tables are created again when the IDataManager plugin
    /// is started again.
    /// </summary>
    private async Task DataStorePluginConditionChangeHandlerAsync()
    {
        // This token is separate from _tokenSource, and Dispose cancels it. Any handler still
        // pending then fails with OperationCanceledException.
        CancellationToken cancellationToken = _pluginConditionCancellation.Token;
        cancellationToken.ThrowIfCancellationRequested();

        PluginCondition? dataManagerPluginCondition = null;
        // The condition is read before the lock is taken. A null result means the store publishes
        // no condition, and nothing below applies.
        Task<PluginCondition>? conditionTask = (_dataStore as IFrameworkPluginConditionNotification)?.CurrentConditionAsync();
        if (conditionTask != null)
            dataManagerPluginCondition = await conditionTask.ConfigureAwait(false);

        // The lock serializes overlapping condition-change handlers for up to 30 seconds. Without
        // it, two handlers could both see the lost flag and recreate the table concurrently.
        using (await _asyncSpinLock.SpinAsync(TimeSpan.FromSeconds(30), cancellationToken).ConfigureAwait(false))
        {
            if (dataManagerPluginCondition is PluginErrorCondition)
            {
                _log?.Info("DataStorePluginConditionChangeHandlerAsync - Plugin is in an error condition");
                // A lost connection is only remembered here. The table is rebuilt when a later
                // running condition arrives.
                _dataManagerConnectionLost = true;
                return;
            }

            if (dataManagerPluginCondition is PluginRunningCondition)
            {
                _log?.Info("DataStorePluginConditionChangeHandlerAsync - Plugin is in a running condition, recreating tables if needed...");
                if (_dataManagerConnectionLost)
                {
                    // The flag is cleared only after recreation succeeds. If creation throws, the
                    // next running condition tries again.
                    await CreateOrchestratorBundleTransmissionHistoryTableAsync(cancellationToken).ConfigureAwait(false);
                    _dataManagerConnectionLost = false;
                }
            }
        }
    }

    /// <summary>
    ///     This returns the current initialization state of the <see cref="OrchestratorDataManager" />.
    /// </summary>
    /// <returns>The current <see cref="InitializationState" />.</returns>
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
        await _notificationSupport.GetCurrentInitializationStateAsync().ConfigureAwait(false);

    /// <summary>
    ///     This returns how long bundle transmission records are retained.
    /// </summary>
    /// <returns>The retention duration.</returns>
    public ValueTask<TimeSpan> GetRetentionDurationAsync() => ValueTask.FromResult(TimeSpan.FromDays(30));

    /// <summary>
    ///     This is the event that is notified when the <see cref="OrchestratorDataManager" />'s <see cref="InitializationState" />
    ///     changes.
    /// </summary>
    public event EventHandler<InitializationStateEventArgs> InitializationStateNotification = delegate { };

    /// <summary>
    ///     Executes after the plugin has initialized.
    /// </summary>
    /// <param name="ct">
    ///     <see cref="CancellationToken" />
    /// </param>
    protected override async Task OnInitializationCompleteAsync(CancellationToken ct) =>
        await _notificationSupport.WaitUntilStartedAsync(ct).ConfigureAwait(false);

    /// <summary>
    ///     Cleanup unneeded data from the data store.
    /// </summary>
    /// <param name="ct">
    ///     <see cref="CancellationToken" />
    /// </param>
    protected override async Task PeriodicCleanupAsync(CancellationToken ct)
    {
        using IDisposable _ = DebugEx.TraceEntryAndExit();

        ct.ThrowIfCancellationRequested();

        await DownstreamPluginHelper(ct).ConfigureAwait(false);

        DateTime currentTime = DateTime.UtcNow;

        // For example, a run at 12:00 UTC deletes records dated 12:00 UTC thirty days earlier or
        // before. The DateTime has Kind Utc, so the cast to DateTimeOffset gives a zero offset.
        DateTime retentionCutoff = currentTime.Subtract(await GetRetentionDurationAsync().ConfigureAwait(false));
        IDbDataParameter parameter = await base.CreateParameterAsync("BundleDate", (DateTimeOffset)retentionCutoff, ct).ConfigureAwait(false);
        // "<=" makes the cutoff inclusive. The three nulls leave the delete conditioned on
        // BundleDate alone.
        int deletedRecordsCount = await _dataStore.DeleteRecordByReferenceAsync(OrchestratorBundleTransmissionHistory(), parameter, "<=", null, null, null, ct).ConfigureAwait(false);

        if (deletedRecordsCount > 0)
            _log.Info($"Successfully removed {deletedRecordsCount} record(s) created on or before {retentionCutoff}.");

        // Waits until the data manager has started before cleaning up.
        async Task DownstreamPluginHelper(CancellationToken token)
        {
            using var _ = DebugEx.TraceEntryAndExit();
            // This retries until the start wait succeeds or the token is cancelled. Only
            // DtpException is swallowed and logged; any other exception ends the cleanup.
            while (true)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    await _notificationSupport.WaitForStartAsync(token).ConfigureAwait(false);
                    return;
                }
                catch (DtpException ex)
                {
                    _log.Info($"{nameof(OrchestratorDataManager)} not ready for cleanup: {ex}");
                }
            }
        }
    }

    /// <summary>
    ///     This method returns information about the plugin, so that the agent can manage it.
    /// </summary>
    /// <returns>
    ///     An instance of <see cref="AgentPluginInfo" /> that's used by the agent.
    /// </returns>
    public AgentPluginInfo GetAgentPluginInfo() =>
        new()
        {
            PluginName = Name,
            PluginGuid = Torritix.TechHub.Common.PluginInformation.Orchestration.DataManager.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };

    /// <summary>
    ///     This method is called when a agent has started its plugin manager.
    /// </summary>
    public void OnStartPlugin()
    {
        _log.Trace("OnStartPlugin: Starting...");
        // The using scope ends with the method, so the Started trace is written right after the
        // Starting one.
        using var disp = new Disposable(() => _log.Trace("OnStartPlugin: Started"), _log);
    }

    /// <summary>
    ///     This method is called when a agent is about to shut down its plugin manager.
    /// </summary>
    public void OnStopPlugin()
    {
        _log.Trace("OnStopPlugin: Stopping...");
        using Disposable disp = new(() => _log.Trace("OnStopPlugin: Stopped"), _log);
        // Stopping the plugin disposes it, which cancels all pending operations and condition
        // handling.
        Dispose(true);
    }

    /// <summary>
    ///     This method creates a new bundle transmission record.
    /// </summary>
    /// <param name="bundleTransmissionRecord">The <see cref="BundleTransmissionRecord" /> to create.</param>
    /// <param name="ct">
    ///     <see cref="CancellationToken" />
    /// </param>
    /// <exception cref="DataStoreException">
    ///     Thrown if all values are not properly specified or there is a problem storing a
    ///     new BundleTransmissionRecord in the data store.
    /// </exception>
    public async Task CreateBundleTransmissionRecordAsync(BundleTransmissionRecord bundleTransmissionRecord, CancellationToken ct)
    {
        using CancellationTokenSource cts = LinkToken(ct);
        // The caller's token is linked via LinkToken, so cancellation from either that link or the
        // caller aborts the operation.
        ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        // Callers wait here until start is signalled. A null argument is detected only after that
        // wait.
        await _notificationSupport.WaitForStartAsync(ct);

        ArgumentNullException.ThrowIfNull(bundleTransmissionRecord);
        
        try
        {
            List<IDbDataParameter> paramNewRecordValues =
            [
                await base.CreateParameterAsync("TransmissionId", bundleTransmissionRecord.TransmissionId, ct).ConfigureAwait(false),
                await base.CreateParameterAsync("BundleId", bundleTransmissionRecord.BundleId, DbType.Guid, ct).ConfigureAwait(false),
                await base.CreateParameterAsync("BundleType", (int)bundleTransmissionRecord.BundleType, DbType.Int32, ct).ConfigureAwait(false),
                await base.CreateParameterAsync("SchemaId", bundleTransmissionRecord.SchemaId, DbType.Int32, ct).ConfigureAwait(false),
                await base.CreateParameterAsync("TransmissionErrorState", bundleTransmissionRecord.NonTransmissionReasonKind != null ? (int)bundleTransmissionRecord.NonTransmissionReasonKind : null, DbType.Int32, ct).ConfigureAwait(false),
                await base.CreateParameterAsync("BundleDate", bundleTransmissionRecord.BundleDate, ct).ConfigureAwait(false),
            ];

            // Exactly one affected row is required. Zero or several is treated as a failure and
            // raised as DataStoreException.
            if (await _dataStore.CreateRecordByReferenceAsync(OrchestratorBundleTransmissionHistory(), paramNewRecordValues, ct).ConfigureAwait(false) != 1)
                throw new DataStoreException("Failed to add or update a record to the OrchestratorBundleTransmissionHistory table.");
            _log.Info($"A new bundle transmission record has been created for BundleID: {bundleTransmissionRecord.BundleId}, BundleType: {bundleTransmissionRecord.BundleType}, and TransmissionID: {bundleTransmissionRecord.TransmissionId}.");
        }
        catch (DataStoreException e)
        {
            _log.Error(e, "DataStoreException occurred while creating a new record in the OrchestratorBundleTransmissionHistory table.");
            // Exceptions are logged and then rethrown unchanged, so callers see the original type.
            throw;
        }
        catch (Exception e)
        {
            _log.Error(e, "Unexpected error occurred while creating record in the OrchestratorBundleTransmissionHistory table.");
            throw;
        }
    }

    /// <summary>
    ///     Retrieves the <see cref="BundleTransmissionRecord" /> based on the provided <see cref="BundleId" /> and
    ///     <see cref="BundleType" />.
    /// </summary>
    /// <param name="bundleType">The <see cref="BundleType" /> used to retrieve a <see cref="BundleTransmissionRecord" />.</param>
    /// <param name="bundleId">The <see cref="BundleId" /> used to retrieve a <see cref="BundleTransmissionRecord" />.</param>
    /// <param name="ct">
    ///     <see cref="CancellationToken" />
    /// </param>
    /// <returns>An enumerable collection of <see cref="BundleTransmissionRecord" />s.</returns>
    /// <exception cref="DataStoreException">
    ///     Thrown if a <see cref="BundleTransmissionRecord" /> cannot be retrieved from the
    ///     data store.
    /// </exception>
    /// <exception cref="DataStoreException">Thrown if a new record cannot be parsed for some reason</exception>
    public async Task<IEnumerable<BundleTransmissionRecord>> RetrieveBundleTransmissionRecordsAsync(BundleType bundleType, BundleId bundleId, CancellationToken ct)
    {
        // This overload does not link the token itself. GetBundleTransmissionRecordAsync links it
        // before querying.
        ct.ThrowIfCancellationRequested();
        await _notificationSupport.WaitForStartAsync(ct);
        
        ArgumentNullException.ThrowIfNull(bundleId);

        try
        {
            return await GetBundleTransmissionRecordAsync(bundleType, bundleId, ct).ConfigureAwait(false);
        }
        catch (DataStoreException e)
        {
            _log.Error(e, "DataStoreException occurred while retrieving bundle transmission record.");
            throw;
        }
        catch (Exception e)
        {
            _log.Error(e, "Unexpected error occurred while retrieving bundle transmission record.");
            throw;
        }
    }

    /// <summary>
    ///     Retrieves bundle transmission records within the specified time range.
    /// </summary>
    /// <param name="timeRange">The time range to query bundle transmission records within.</param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the requested bundle transmissions.</returns>
    public async Task<IEnumerable<BundleTransmissionRecord>> RetrieveBundleTransmissionRecordsAsync(TimeRange timeRange, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        ArgumentNullException.ThrowIfNull(timeRange);

        try
        {
            // Both parameters target BundleDate. With ">=" and "<" joined by AND, the range
            // includes Start and excludes End.
            IDbDataParameter startParam = await base.CreateParameterAsync("BundleDate", timeRange.Start, DbType.DateTimeOffset, ct).ConfigureAwait(false);
            IDbDataParameter endParam = await base.CreateParameterAsync("BundleDate", timeRange.End, DbType.DateTimeOffset, ct).ConfigureAwait(false);

            (IDbDataParameter, string)[] queryParameters = [
                (startParam, ">="),
                (endParam, "<")
                ];

            DataSet? recordDataSet = await _dataStore.ReadRecordByReferenceAsync(OrchestratorBundleTransmissionHistory(), queryParameters, "AND", ct).ConfigureAwait(false);

            DataTable? dataTable = recordDataSet?.Tables?.OfType<DataTable>().FirstOrDefault();

            if (!IsValidDataTable(dataTable))
            {
                // An empty or missing table yields an empty sequence rather than an exception. The
                // log shows dates only, without time.
                _log.Debug($"Bundle transmission records query returned no results for date range {timeRange.Start:yyyy-MM-dd} - {timeRange.End:yyyy-MM-dd}");
                return Enumerable.Empty<BundleTransmissionRecord>();
            }

            return CreateBundleTransmissionRecord(dataTable!);
        }
        catch (DataStoreException e)
        {
            _log.Error(e, $"DataStoreException occurred while retrieving bundle transmission records for date range {timeRange.Start:yyyy-MM-dd} - {timeRange.End:yyyy-MM-dd}");
            throw;
        }
        catch (Exception e)
        {
            _log.Error(e, $"Unexpected error occurred while retrieving bundle transmission records for date range {timeRange.Start:yyyy-MM-dd} - {timeRange.End:yyyy-MM-dd}");
            throw;
        }
    }

    /// <summary>
    ///     This method updates a bundle transmission record.
    /// </summary>
    /// <param name="bundleTransmissionRecord">The <see cref="BundleTransmissionRecord" /> to update.</param>
    /// <param name="ct">
    ///     <see cref="CancellationToken" />
    /// </param>
    /// <exception cref="DataStoreException">
    ///     Thrown if all values are not properly specified or there is a problem updating the
    ///     bundle transmission record in the data store.
    /// </exception>
    public async Task UpdateBundleTransmissionRecordAsync(Torritix.TechHub.Common.UpdateBundleTransmissionRecord bundleTransmissionRecord, CancellationToken ct)
    {
        using CancellationTokenSource cts = LinkToken(ct);
        ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        await _notificationSupport.WaitForStartAsync(ct);
        
        ArgumentNullException.ThrowIfNull(bundleTransmissionRecord);

        try
        {
            // The record is matched by TransmissionId alone, and SchemaId is the only column
            // changed.
            IDbDataParameter paramDatatypeId = await base.CreateParameterAsync("TransmissionId", bundleTransmissionRecord.TransmissionId, DbType.Guid, ct).ConfigureAwait(false);

            List<IDbDataParameter> paramNewRecordValue = [
                await base.CreateParameterAsync("SchemaId", bundleTransmissionRecord.SchemaId, DbType.Int32, ct).ConfigureAwait(false)
            ];

            // Exactly one row must be updated. An unknown TransmissionId therefore raises
            // DataStoreException.
            if (await _dataStore.UpdateRecordByReferenceAsync(OrchestratorBundleTransmissionHistory(), paramDatatypeId, paramNewRecordValue, ct).ConfigureAwait(false) != 1)
                throw new DataStoreException("Failed to update a record in the OrchestratorBundleTransmissionHistory table.");
        }
        catch (DataStoreException e)
        {
            _log.Error(e, "DataStoreException occurred while updating a record in the OrchestratorBundleTransmissionHistory table.");
            throw;
        }
        catch (Exception e)
        {
            _log.Error(e, "Unexpected error occurred while updating record in the OrchestratorBundleTransmissionHistory table.");
            throw;
        }
    }

    /// <summary>
    ///     This method deletes a bundle transmission record.
    /// </summary>
    /// <param name="transmissionId">The ID of the bundle transmission record to be deleted.</param>
    /// <param name="ct">
    ///     <see cref="CancellationToken" />
    /// </param>
    /// <exception cref="DataStoreException">
    ///     Thrown if all values are not properly specified or there is a problem updating the
    ///     bundle transmission record in the data store.
    /// </exception>
    public async Task DeleteBundleTransmissionRecordAsync(TransmissionId transmissionId, CancellationToken ct)
    {
        using CancellationTokenSource cts = LinkToken(ct);
        ct = cts.Token;
        ct.ThrowIfCancellationRequested();
        await _notificationSupport.WaitForStartAsync(ct);
        
        ArgumentNullException.ThrowIfNull(transmissionId);

        try
        {
            IDbDataParameter parameter = await base.CreateParameterAsync("TransmissionId", transmissionId, DbType.Guid, ct).ConfigureAwait(false);
            // Deleting zero rows is not an error. A missing TransmissionId completes silently.
            int deletedRecordsCount = await _dataStore.DeleteRecordByReferenceAsync(OrchestratorBundleTransmissionHistory(), parameter, "=", null, null, null, ct).ConfigureAwait(false);

            if (deletedRecordsCount > 0)
                _log.Info($"Successfully removed {deletedRecordsCount} record(s) for TransmissionID: {transmissionId}.");
        }
        catch (DataStoreException e)
        {
            _log.Error(e, "DataStoreException occurred while deleting a record in the OrchestratorBundleTransmissionHistory table.");
            throw;
        }
        catch (Exception e)
        {
            _log.Error(e, "Unexpected error occurred while deleting record in the OrchestratorBundleTransmissionHistory table.");
            throw;
        }
    }

    /// <summary>
    ///     Retrieves a <see cref="BundleTransmissionRecord" /> from the data store.
    /// </summary>
    /// <param name="bundleType">The <see cref="BundleType" /> of the <see cref="BundleTransmissionRecord" /> to retrieve.</param>
    /// <param name="bundleId">The <see cref="BundleId" /> of the <see cref="BundleTransmissionRecord" /> to retrieve.</param>
    /// <param name="ct">
    ///     <see cref="CancellationToken" />
    /// </param>
    /// <returns>An enumerable collection of <see cref="BundleTransmissionRecord" />s.</returns>
    /// <exception cref="DataStoreException">Thrown if the data store returns a null result set or record</exception>
    /// <exception cref="DataStoreException">
    ///     Thrown if there was a problem parsing fields in the requested
    ///     <see cref="BundleTransmissionRecord" />.
    /// </exception>
    private async Task<IEnumerable<BundleTransmissionRecord>> GetBundleTransmissionRecordAsync(BundleType bundleType, BundleId bundleId, CancellationToken ct)
    {
        using CancellationTokenSource linkedConditionTokenSource = LinkToken(ct);
        ct = linkedConditionTokenSource.Token;
        ct.ThrowIfCancellationRequested();

        IDbDataParameter bundleIdParam = await base.CreateParameterAsync("BundleId", bundleId, DbType.Guid, ct).ConfigureAwait(false);
        IDbDataParameter bundleTypeParam = await base.CreateParameterAsync("BundleType", (int)bundleType, DbType.Int32, ct).ConfigureAwait(false);

        (IDbDataParameter, string)[] parms = new[]{ (bundleIdParam, "="), (bundleTypeParam, "=") };
        
        // BundleId and BundleType must both match. Several rows may still return, because
        // TransmissionId, SchemaId and BundleDate are also key columns.
        DataSet? recordDataSet = await _dataStore.ReadRecordByReferenceAsync(OrchestratorBundleTransmissionHistory(), parms, "AND", ct).ConfigureAwait(false);

        DataTable? dataTable = recordDataSet?.Tables?.OfType<DataTable>().FirstOrDefault();

        return IsValidDataTable(dataTable) ?
            CreateBundleTransmissionRecord(dataTable!) : Enumerable.Empty<BundleTransmissionRecord>();
    }

    /// <summary>
    ///     Returns if a <see cref="DataTable" /> is valid or not.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable" /> to test.</param>
    /// <returns>True if the <see cref="DataTable" /> is valid, otherwise false.</returns>
    private bool IsValidDataTable(DataTable? dataTable) =>
        dataTable != null &&
        dataTable.Rows != null &&
        dataTable.Rows.Count > 0;

    /// <summary>
    ///     Creates an instance of <see cref="BundleTransmissionRecord" /> from a <see cref="DataTable" />.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable" /> that contains the <see cref="BundleTransmissionRecord" />.</param>
    /// <returns>An enumerable collection of <see cref="BundleTransmissionRecord" />s.</returns>
    /// <exception cref="DataStoreException">
    ///     Thrown if there was a problem parsing fields in the requested
    ///     <see cref="BundleTransmissionRecord" />.
    /// </exception>
    private IEnumerable<BundleTransmissionRecord> CreateBundleTransmissionRecord(DataTable dataTable) =>
        dataTable.AsEnumerable().Select(
            row =>
            {
                // The NonTransmissionReason field is optional.
                NonTransmissionReasonKind? nonTransmissionReasonKind = default;
                // A missing column, a database null or a non-numeric value all leave the reason
                // null rather than failing the row.
                if (row.Table.Columns.Contains("TransmissionErrorState") &&
                    row["TransmissionErrorState"] != DBNull.Value &&
                    int.TryParse(row["TransmissionErrorState"].ToString(), out int nonTransmissionReasonKindNumber))
                {
                    nonTransmissionReasonKind =
                        (NonTransmissionReasonKind)nonTransmissionReasonKindNumber;
                }

                // If BundleType, BundleDate or SchemaId fails to parse in any row, enumeration of
                // the whole sequence stops with DataStoreException.
                if (!int.TryParse(row["BundleType"].ToString(), out int bundleTypeNumber) ||
                    !DateTimeOffset.TryParse(row["BundleDate"].ToString(), out DateTimeOffset dateTimeOffset) ||
                    !int.TryParse(row["SchemaId"].ToString(), out int schemaId))
                {
                    _log.Error("Failed to parse record while retrieving bundle transmission record.");
                    throw new DataStoreException("Failed to parse record");
                }

                return new BundleTransmissionRecord(
                    new TransmissionId(row.Field<string>(nameof(TransmissionId))!),
                    new BundleId(row.Field<string>(nameof(BundleId))!),
                    (BundleType)bundleTypeNumber,
                    dateTimeOffset,
                    schemaId,
                    nonTransmissionReasonKind
                );
            }
        );

    /// <summary>
    ///     Disposes all instances of objects that use the implement the <see cref="System.IDisposable" /> interface.
    /// </summary>
    /// <param name="disposing">True if the object needs to be disposed, otherwise false.</param>
    protected override void Dispose(bool disposing)
    {
        // Repeated calls, for example from OnStopPlugin and then a later Dispose, do nothing after
        // the first.
        if (_disposed)
            return;

        if (disposing)
        {
            // Tokens are cancelled before disposal so that pending waits observe cancellation
            // rather than a disposed source.
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _pluginConditionCancellation.Cancel();
            _pluginConditionCancellation.Dispose();
        }

        // The base is disposed before the flag is set. A throw in base disposal leaves _disposed
        // false.
        base.Dispose(disposing);
        _disposed = true;
    }
}
