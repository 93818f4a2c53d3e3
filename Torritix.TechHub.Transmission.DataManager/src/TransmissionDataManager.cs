/*
 * Keeps a transmission queue and per-client notification, subscription and status records in a
 * data store plugin, while the content of each queued item is kept as a JSON file in a secure file
 * store plugin. The constructor starts initialization on the thread pool; once the base data
 * manager reports Initialized, OnBaseInitialized registers the known client applications, creates
 * the queue, subscriber notification and transmission status tables, and subscribes to data store
 * condition changes. Initialization is signalled only when all five readiness predicates hold.
 * Queue writes pair a table row with a stored file and try to undo the row when the file side
 * fails. Status and subscription writes read the row for a (transmission, client app) pair and
 * then insert or update it, and periodic cleanup deletes status and notification rows older than
 * the retention period.
 */
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Newtonsoft.Json;
using AgentPluginInfo = Torritix.Client.Framework.Common.AgentPluginInfo;
using DataStoreException = Torritix.TechHub.Sdk.Exceptions.DataManager.DataStoreException;
using DependencyKnownTypesAttribute = Torritix.Client.Framework.Common.Annotations.DependencyKnownTypesAttribute;
using IAgentPlugin = Torritix.Client.Framework.Interfaces.IAgentPlugin;
using IFrameworkPlugin = Torritix.Client.Framework.Common.IFrameworkPlugin;
using InitializationState = Torritix.TechHub.Sdk.Common.PluginInterfaces.InitializationState;
using InitializationStateEventArgs = Torritix.TechHub.Sdk.Common.PluginInterfaces.InitializationStateEventArgs;

// ReSharper disable ValueParameterNotUsed

namespace Torritix.TechHub.Transmission;

/// <summary>
///     Transmission Data Manager Plugin
/// </summary>
[DtpPlugin("{755fa043-3b6c-45c6-8eb5-8b5a80e0ea14}", Name, Description)]
[DtpPublisher]
[PublishedInterface(typeof(IDataManager))]
[PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Version = "3.5.13.8973",
    AllowDynamicResolving = true)]
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = "3.5.13.8973",
    AllowDynamicResolving = true)]
[DependencyKnownTypes(typeof(IDataStorePlugin), typeof(ISecureFileStorePlugin))]
public class TransmissionDataManager : BaseDataManager, IDataManager,
    IRegistrationSupport,
    IStreamingSupport,
    IInitializationNotificationSupport, IDataManagement, IAgentPlugin, IFrameworkPlugin
{
    private const string Name = "Transmission Data Manager Plugin";
    /// <summary>
    /// Passed to the base constructor as the log identifier for this plugin's log output.
    /// </summary>
    private const string LogId = "TrnsData";
    private const string Description = "Provides access to transmission data and entity methods";

    /// <summary>
    /// Registered with the data store through AddKnownAppsAsync in OnBaseInitialized, before any
    /// table is created. The list joins the shared ApplicationContracts.KnownApplications with
    /// three more entries declared here.
    /// </summary>
    private readonly List<ClientApplication> _knownApplications =
    [
        .. ApplicationContracts.KnownApplications, ..
        new[]
        {
            new ClientApplication(new ClientAppId("{675f1370-b7ce-4113-8d6e-a128ee3bb74b}"), "SampleSubAgent"),
            new ClientApplication(new ClientAppId("{37c52535-10f2-4365-b610-cdc6dcacbaa9}"), "DtmPlatinumUtil"),
            new ClientApplication(new ClientAppId("{7153e2d7-bb0d-4771-b88d-3661ab18de25}"), "DTMUtil")
        }
    ];

    /// <summary>
    /// Client application id under which every data unit file is stored in and retrieved from the
    /// secure file store. Its folder under KnownFolders.Clients is the one deleted when
    /// ReadPersistedQueueAsync meets an IO failure.
    /// </summary>
    private readonly ClientAppId _transmissionAppId = new("{85b1d067-d3df-4620-8db9-ae49f334715d}");

    /// <summary>
    /// Turns stored JSON back into a TransmissionDataUnit in RetrieveFileAsync, so files written in
    /// older layouts can still be loaded.
    /// </summary>
    private readonly DataMigration _dataMigration;

    /// <summary>
    /// Has two roles: it is the retention passed to the secure file store for each stored data
    /// unit, and it is the age cutoff PeriodicCleanupAsync uses for status and notification rows.
    /// </summary>
    private readonly TimeSpan _retentionDuration = TimeSpan.FromDays(30);
    /// <summary>
    /// Used to read and delete the temporary copies returned by the secure file store, and to
    /// delete the cached files listed by a data unit.
    /// </summary>
    private readonly FileSystemUtility _fileSystemUtility;

    /// <summary>
    ///     Async lock to prevent the data store from reloading multiple times in case of erroneous condition change events.
    /// </summary>
    private readonly AsyncSpinLock _asyncSpinLock = new();

    /// <summary>
    /// Only its token is read, to bound the wait on _asyncSpinLock in
    /// DataStorePluginConditionChangeHandlerAsync.
    /// </summary>
    private readonly CancellationTokenSource _pluginConditionCancellation = new();

    /// <summary>
    /// Cache behind the SecureFileStorePlugin property. It stays null until the first successful
    /// lookup.
    /// </summary>
    private ISecureFileStorePlugin? _secureFileStorePlugin;

    /// <summary>
    /// Set by OnBaseInitialized once the base class reports Initialized. It is the first of the
    /// five readiness predicates.
    /// </summary>
    private bool _baseInitialized;
    /// <summary>
    /// Collects the readiness predicates given in the constructor, raises initialization state
    /// notifications, and provides the start waits used by OnInitializationCompleteAsync and
    /// PeriodicCleanupAsync.
    /// </summary>
    private readonly InitializationNotificationSupport _notificationSupport;

    /// <summary>
    ///     Flag to track if we have lost connection to the data manager.
    /// </summary>
    private bool _didLoseDataManagerConnection;

    /// <summary>
    /// Handles to the three tables. They are assigned by the Create*TablesAsync methods and read
    /// only through the accessor methods, which throw while a handle is still null. Each non-null
    /// check is also a readiness predicate.
    /// </summary>
    private RegisteredObject? _transmissionQueue;
    private RegisteredObject? _subscriberNotifications;
    private RegisteredObject? _transmissionStatus;
    /// <summary>
    /// Set at the end of OnBaseInitialized, only after known applications are added, all tables
    /// exist and the condition handler has run once.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Guards Dispose so the token source is cancelled and released only on the first call.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Returns an already completed ValueTask holding the fixed 30-day duration.
    /// </summary>
    public ValueTask<TimeSpan> GetRetentionDurationAsync() => new(_retentionDuration);

    /// <summary>
    /// The ??= caches the first plugin the plugin manager finds. When none is found the expression
    /// throws UnavailablePluginDependencyException, and because the field stays null the lookup is
    /// tried again on the next access.
    /// </summary>
    private ISecureFileStorePlugin SecureFileStorePlugin =>
        _secureFileStorePlugin ??= AgentInstance.Current.PluginManager
                                   .FindPluginByType(typeof(ISecureFileStorePlugin), default) as ISecureFileStorePlugin ??
                                   throw new UnavailablePluginDependencyException(
                                       $"Failed to find {nameof(ISecureFileStorePlugin)}");

    /// <summary>
    ///     Initializes a new instance of the <see cref="TransmissionDataManager" /> class.
    /// </summary>
    /// <param name="agent">An agent interface object.</param>
    public TransmissionDataManager(IAgent agent) : base(LogId, SupportFlags.Streaming | SupportFlags.Registration,
        nameof(Transmission))
    {
        // The migration helper and the file utility are built before the notification support,
        // because the predicates and later calls need them.
        _dataMigration = new DataMigration(_log);
        _fileSystemUtility = new FileSystemUtility();
        // These predicates read fields that OnBaseInitialized and the table creation methods set
        // later. All five must be true before SignalInitialization is called.
        _notificationSupport = new InitializationNotificationSupport(this, _log,
        [
            () => _baseInitialized,
            () => _initialized,
            () => _transmissionQueue is not null,
            () => _subscriberNotifications is not null,
            () => _transmissionStatus is not null
        ]);
        // Relays the support object's state changes through this class's own public
        // InitializationStateNotification event.
        _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

        // Runs on the thread pool so the constructor returns without waiting for the base class.
        // The handler is attached before the state is queried, so a switch to Initialized between
        // the two steps is still seen. OnBaseInitialized can then be reached both from the event
        // and from the direct check.
        _ = Task.Run(async () =>
        {
            // Every base state change is routed to OnBaseInitialized, which ignores all states
            // except Initialized.
            base.InitializationStateNotification += (_, e) => OnBaseInitialized(e.CurrentState);
            // Covers the case where the base class finished initializing before the handler was
            // attached, when no further event would arrive.
            InitializationState state = await base.GetCurrentInitializationStateAsync();
            if (state is InitializationState.Initialized)
            {
                OnBaseInitialized(state);
            }
        });
    }

    /// <inheritdoc />
    public async Task PersistQueueItemAsync(DateTimeOffset actionTime, TransmissionDataUnit dataUnit,
        CancellationToken cancellationToken)
    {
        // The linked source is disposed when the method returns, and its token is used for every
        // step below.
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;
        var id = dataUnit.Id;

        // The row is written first. If it cannot be added, nothing has been stored yet, so the
        // failure is thrown directly: the captured exception is converted, or a generic error is
        // used when none was captured.
        var (itemAdded, tryAddItemEx) = await AddQueueItemToTableAsync(id, actionTime, ct);
        if (itemAdded == false)
        {
            throw tryAddItemEx == null
                ? GetGenericDataStoreException("An unknown failure occurred while adding the queue item to the table")
                : ExceptionToDataStoreException(tryAddItemEx);
        }

        // The data unit is then written as a file. On success both the row and the file exist, and
        // the method returns.
        var (storeSuccess, storeSuccessEx) = await StoreDataUnitAsync(dataUnit, ct);
        if (storeSuccess)
        {
            _log.Debug($"Successfully persisted an item to the queue: {id}");
            return;
        }

        // The file could not be stored, so the row just inserted is deleted to keep the queue from
        // pointing at a missing file.
        var (removedItem, removeItemEx) = await RemoveItemFromTableAsync(id, ct);
        // When the undo also fails, both errors are reported together. If only the undo produced
        // an exception, it alone is wrapped.
        if (removedItem == false && removeItemEx != null)
        {
            Exception ex = storeSuccessEx != null
                ? new AggregateException(ExceptionToDataStoreException(storeSuccessEx),
                    ExceptionToDataStoreException(removeItemEx))
                : new DataStoreException(removeItemEx);
            throw ex;
        }

        // Reached when the undo succeeded or failed without an exception. For example, an
        // IOException from the file store with a successful row removal surfaces as a
        // DataStoreException wrapping that IOException.
        throw storeSuccessEx == null
            ? GetGenericDataStoreException("An unknown failure occurred while adding the queue item to the table")
            : ExceptionToDataStoreException(storeSuccessEx);
    }

    /// <inheritdoc />
    public Task RemoveQueueItemAsync(TransmissionId id, CancellationToken cancellationToken)
    {
        // The public overload always deletes the item's cached files. RequeueItemAsync calls the
        // private overload with false because it stores the same item again right away.
        return RemoveQueueItemAsync(id, true, cancellationToken);
    }

    private async Task RemoveQueueItemAsync(TransmissionId id, bool removeCachedFiles,
        CancellationToken cancellationToken)
    {
        // A null id throws before any store access.
        ArgumentNullException.ThrowIfNull(id);

        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        // Checks the linked token, so cancellation from either the caller or the linked source
        // stops the removal before anything changes.
        ct.ThrowIfCancellationRequested();

        // The row is removed first; if the file cannot be removed afterwards, the row is put back
        // so the queue and the file store stay in step.
        // The original action time is read before the row is deleted, so it can be restored below.
        var actionTime = await GetActionTimeByIdAsync(id, ct);
        // If the row cannot be deleted, the method throws before the file or cached files are
        // touched.
        var (itemRemoved, removeItemEx) = await RemoveItemFromTableAsync(id, ct);
        if (itemRemoved == false)
        {
            throw new DataStoreException(removeItemEx);
        }

        // Problems deleting cached files are logged and swallowed, so they never stop the data
        // unit file from being removed.
        if (removeCachedFiles)
        {
            try
            {
                await CleanupCachedFilesInternalAsync(id, ct).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.Error(ex, $"Failed to cleanup cached files for transmission {id}");
            }
        }

        // Removing the stored data unit file is the last step. Only when it succeeds is the
        // removal complete.
        var (fileRemoved, removeFileEx) = await RemoveFileFromStoreAsync(id, ct);
        if (fileRemoved)
        {
            _log.Debug($"Successfully removed item from the queue: {id}");
            return;
        }

        // The row is restored with the action time read before it was deleted.
        var (itemAdded, tryAddItemEx) = await AddQueueItemToTableAsync(id, actionTime, ct);
        // If putting the row back also fails, the file error and the re-insert error are thrown
        // together in an AggregateException.
        if (itemAdded == false)
        {
            throw new AggregateException(ExceptionToDataStoreException(removeFileEx), ExceptionToDataStoreException(tryAddItemEx));
        }

        // The row is back in the queue, but the file could not be removed, so the file store's
        // error is thrown.
        throw new DataStoreException(removeFileEx);
    }

    /// <summary>
    /// Loads the data unit and deletes each file it lists as cached. When the list is empty it
    /// returns at once, so calling it again after earlier deletions is harmless.
    /// </summary>
    public async Task CleanupCachedFilesInternalAsync(TransmissionId transmissionId, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // RetrieveFileAsync reads a temporary copy and deletes it afterwards. Any failure here
        // propagates to the caller; RemoveQueueItemAsync logs such failures.
        var tdu = await RetrieveFileAsync(transmissionId, ct).ConfigureAwait(false);

        // only delete cached files if any remain. If we previously failed to delete them, attempt to now.
        var cachedFiles = tdu.Data.GetCachedFiles();
        if (cachedFiles.Count == 0)
        {
            // No cached files remain, nothing to do.
            return;
        }

        // Each file is tried on its own, so one failed deletion is logged and the loop goes on to
        // the rest.
        foreach (var file in cachedFiles)
        {
            try
            {
                _log.Trace($"Attempting to delete cached file: {file} for transmission {tdu.Id}");
                await _fileSystemUtility.FileDeleteAsync(file, ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.Error($"Failed to delete cached file {file} for transmission {tdu.Id}. Exception: {e}");
            }
        }
    }

    /// <inheritdoc />
    public async Task<IEnumerable<StoredQueueItem>> ReadPersistedQueueAsync(CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        // Null conditions and a null combining operator read every row of the queue table.
        var resultSet = await _dataStore.ReadRecordByReferenceAsync(TransmissionQueue(), null, null, ct)
            .ConfigureAwait(false);

        // A missing result set, a result with no tables, or a first table that cannot be
        // enumerated is treated as a store failure, not as an empty queue.
        if (resultSet?.Tables is null or { Count: 0 } || resultSet.Tables[0].AsEnumerable() is not { } tableRows)
        {
            const string msg = "Failed to retrieve the transmission queue table";
            _log.Error(msg);
            throw GetGenericDataStoreException(msg);
        }

        var items = new List<StoredQueueItem>();
        foreach (DataRow row in tableRows)
        {
            // The id is rebuilt from the string stored in the TransmissionId column.
            var id = new TransmissionId(row.Field<string>("TransmissionId"));
            try
            {
                // ActionTime is read as a string and converted by the data store's own date format
                // parser, the inverse of how it was written.
                var actionTime = await _dataStore.ParseDateTimeDbFormatAsync(row.Field<string>("ActionTime"), ct).ConfigureAwait(false);
                try
                {
                    // Each row's content comes from the secure file store, not from the table
                    // itself.
                    var loadedTransmission = await RetrieveFileAsync(id, ct).ConfigureAwait(false);
                    items.Add(new StoredQueueItem(actionTime, loadedTransmission));
                }
                catch (DataStoreException ex) when (ex.InnerException is IOException)
                {
                    // there was a problem with client folder. Clean out our client folder
                    _log.Warning(ex, "Clean out our client folder");
                    // After an IO problem, the whole client folder for this plugin's application
                    // id is deleted, and the file is fetched once more.
                    var ourClientFolder = Path.Combine(KnownFolders.Clients, _transmissionAppId.ToString());
                    if (Directory.Exists(ourClientFolder))
                    {
                        Directory.Delete(ourClientFolder, recursive: true);
                    }

                    // This retry is made only once. If it fails again, the exception reaches the
                    // outer catch and the row is skipped.
                    var loadedTransmission = await RetrieveFileAsync(id, ct).ConfigureAwait(false);
                    items.Add(new StoredQueueItem(actionTime, loadedTransmission));
                }
            }
            catch (Exception ex)
            {
                // A row that cannot be parsed or loaded is logged and left out of the result but
                // stays in the table. For example, three rows with one unreadable file give two
                // items.
                _log.Warning($"Failed to restore a queue item: {ex}");
            }
        }

        _log.Debug($"Successfully read {items.Count()} items from the queue");
        return items;
    }

    /// <summary>
    ///     Retrieves the actual contents of a file from the file store
    /// </summary>
    /// <param name="id">The identifier to retrieve the file by</param>
    /// <param name="ct">The cancellation token</param>
    /// <exception cref="GeneralException">An unknown error occurred retrieving the file contents.</exception>
    protected virtual async Task<TransmissionDataUnit> RetrieveFileAsync(TransmissionId id, CancellationToken ct)
    {
        // The file id is the string form of the transmission id, the same key that
        // StoreDataUnitAsync and RemoveFileFromStoreAsync use.
        var fileId = new SecureFileId(id.ToString());
        // The plugin returns a path to a readable copy of the stored file. The second tuple value
        // is not used.
        var (transmissionFilePath, _) = await SecureFileStorePlugin
            .RetrieveFileAsync(fileId, _transmissionAppId, ct).ConfigureAwait(false);

        try
        {
            var json = await _fileSystemUtility.FileReadAllTextAsync(transmissionFilePath, ct).ConfigureAwait(false);
            // The migration step parses the JSON, which was written with type names by
            // StoreDataUnitAsync, into the current data unit shape.
            return _dataMigration.Migrate(json, id);
        }
        finally
        {
            // The copy is deleted whether reading or migration succeeded. If this deletion throws,
            // that exception replaces any exception from the try block.
            await _fileSystemUtility.FileDeleteAsync(transmissionFilePath, ct).ConfigureAwait(false);
        }
    }

    /// <inheritdoc />
    public async Task PersistCurrentNotificationStateAsync(ClientAppId clientAppId,
        TransmissionStatus transmissionStatus,
        CancellationToken ct)
    {
        using var cts = LinkToken(ct);
        // From here on the parameter holds the linked token, so every later use of ct, and
        // cancellationToken, refers to the linked source.
        ct = cts.Token;

        ct.ThrowIfCancellationRequested();

        CancellationToken cancellationToken = cts.Token;
        var records = 0;

        // An aggregate id gets its own status row, and so does each data id inside it. For
        // example, an aggregate with two data ids writes three rows carrying the same state,
        // transmitter and message.
        List<TransmissionId> ids = [transmissionStatus.Id];
        if (transmissionStatus.Id is AggregateTransmissionId aggregate)
        {
            ids.AddRange(aggregate.TransmissionDataIds);
        }

        foreach (var transmissionId in ids)
        {
            // The ids are written one at a time in list order. The first failure stops the loop,
            // and rows already written for earlier ids stay as they are.
            await DoWork(transmissionId).ConfigureAwait(false);
        }
        return;

        // Reads the status row for the (transmission id, client app) pair, then inserts a new row
        // or updates the existing one with the same column values.
        async Task DoWork(TransmissionId transmissionId)
        {
            try
            {
                // The lookup returns null both when no row exists and when more than one row
                // matches, so either case takes the insert path.
                var existingNotificationRow = await GetTransmissionNotificationEntryAsync(transmissionId, clientAppId, ct)
                    .ConfigureAwait(false);

                // One parameter list serves both insert and update. The transmitter is stored as
                // JSON text and the state as its integer value, and UpdatedTime is stamped in UTC,
                // which the cleanup cutoff compares against.
                List<IDbDataParameter> currentStatusParameters =
                [
                    await CreateParameterAsync("TransmissionId", transmissionId, ct).ConfigureAwait(false),
                    await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false),
                    await CreateParameterAsync("UpdatedTime", DateTime.UtcNow, ct).ConfigureAwait(false),
                    await CreateParameterAsync("Transmitter", JsonConvert.SerializeObject(transmissionStatus.Transmitter), ct)
                        .ConfigureAwait(false),
                    await CreateParameterAsync("CurrentState", (int)transmissionStatus.State, DbType.Int32, ct)
                        .ConfigureAwait(false),
                    await CreateParameterAsync("StatusMessage", transmissionStatus.Message, DbType.String, ct)
                        .ConfigureAwait(false)
                ];

                if (existingNotificationRow is null)
                {
                    records = await _dataStore
                        .CreateRecordByReferenceAsync(TransmissionsStatus(), currentStatusParameters, ct).ConfigureAwait(false);
                }
                else
                {
                    // The update is limited to the row whose transmission id and client app id
                    // both match.
                    List<IDbDataParameter> updateWhereParameters =
                    [
                        await CreateParameterAsync("TransmissionId", transmissionId, ct).ConfigureAwait(false),
                        await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false)
                    ];

                    records = await _dataStore.UpdateRecordByReferenceAsync(TransmissionsStatus(),
                        updateWhereParameters, currentStatusParameters, cancellationToken).ConfigureAwait(false);
                }

                // Both insert and update must report exactly one affected row; any other count is
                // a store failure.
                if (records != 1)
                {
                    throw new DataStoreException("Failed to add or update a record to the transmission status");
                }
            }
            catch (DataStoreException ex)
            {
                _log.Error(
                    $"A {nameof(DataStoreException)} exception occurred while trying add or update a record to the transmission status ({transmissionStatus.Id}): {ex}");
                // Store errors are logged and rethrown unchanged. Any other exception is logged
                // and converted to a DataStoreException.
                throw;
            }
            catch (Exception ex)
            {
                _log.Error(
                    $"An unexpected exception occurred while trying add or update a record to the transmission status ({transmissionStatus.Id}): {ex}");
                throw ExceptionToDataStoreException(ex);
            }
        }
    }

    /// <inheritdoc />
    public async Task<(TransmissionState?, string, DateTimeOffset?)> GetCurrentNotificationStateAsync(
        ClientAppId clientAppId, TransmissionId transmissionId, CancellationToken ct)
    {
        // The pair lookup throws DataStoreException when the stored CurrentState or UpdatedTime
        // cannot be parsed.
        var entry = await GetTransmissionNotificationEntryAsync(transmissionId, clientAppId, ct).ConfigureAwait(false);

        // A missing row is an error here, unlike the write methods, which insert a row when none
        // exists.
        if (entry is null)
        {
            var message = $"{nameof(GetCurrentNotificationStateAsync)} No Entry found for {transmissionId}";
            _log.Error(message);
            throw new TransmissionIdNotFoundException(transmissionId, message);
        }

        // Returns the state, the status message (an empty string when none is stored) and the
        // update time, which is null when the column holds no value.
        return (entry.Value.Item3, entry.Value.Item4, entry.Value.Item5);
    }

    /// <inheritdoc />
    public async Task PersistNotifiedStateAsync(ClientAppId clientAppId, TransmissionStatus transmissionStatus,
        CancellationToken ct)
    {
        //Here we need to Add or Update the Notification status table. We check whether the given record exists
        //based on that we insert or update the table with notified state

        ct.ThrowIfCancellationRequested();

        using var cts = LinkToken(ct);
        var cancellationToken = cts.Token;

        try
        {
            // The read uses the caller's token, while the update below uses the linked one.
            var existingNotificationRow =
                await GetSubscriberNotificationEntryAsync(transmissionStatus.Id, clientAppId, ct)
                    .ConfigureAwait(false);

            // NotifiedTime is stamped with the current UTC time on every write, which also
            // restarts the row's age for RemoveExpiredEntriesAsync.
            List<IDbDataParameter> notifiedStatusParameters =
            [
                await CreateParameterAsync("TransmissionId", transmissionStatus.Id, ct).ConfigureAwait(false),
                await CreateParameterAsync(nameof(ClientAppId), clientAppId, ct).ConfigureAwait(false),
                await CreateParameterAsync("NotifiedTime", DateTime.UtcNow, ct).ConfigureAwait(false),
                await CreateParameterAsync("NotifiedState", (int)transmissionStatus.State, DbType.UInt32, ct)
                    .ConfigureAwait(false)
            ];

            // With no row yet, a new one is inserted, and its Subscribed column is not set by this
            // method.
            if (existingNotificationRow is null)
            {
                //Add the notification details to the table
                await _dataStore.CreateRecordByReferenceAsync(SubscriberNotifications(), notifiedStatusParameters, ct)
                    .ConfigureAwait(false);
            }
            else
            {
                //Update the notification to the table
                List<IDbDataParameter> updateWhereParameters =
                [
                    await CreateParameterAsync("TransmissionId", transmissionStatus.Id, ct).ConfigureAwait(false),
                    await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false),
                ];

                // Only the row matching both the transmission id and the client app id is updated.
                // Its Subscribed value is not among the values written.
                var records = await _dataStore
                    .UpdateRecordByReferenceAsync(SubscriberNotifications(), updateWhereParameters,
                        notifiedStatusParameters, cancellationToken).ConfigureAwait(false);

                // An update that changes anything other than exactly one row is a failure.
                if (records != 1)
                {
                    throw new DataStoreException("Failed to add or update a record to the notification status table");
                }
            }
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while trying add or update a record to the notification status ({transmissionStatus.Id}): {ex}");
            // Store errors keep their type; any other exception is logged and wrapped as a
            // DataStoreException.
            throw;
        }
        catch (Exception ex)
        {
            _log.Error(
                $"An unexpected exception occurred while trying add or update a record to the notification status ({transmissionStatus.Id}): {ex}");
            throw ExceptionToDataStoreException(ex);
        }
    }

    /// <inheritdoc />
    public async Task<TransmissionState?> GetNotifiedStateAsync(ClientAppId clientAppId, TransmissionId transmissionId,
        CancellationToken ct)
    {
        // Reads the subscriber notification row for the pair. It is null when no row, or more than
        // one row, matches.
        var entry = await GetSubscriberNotificationEntryAsync(transmissionId, clientAppId, ct).ConfigureAwait(false);

        if (entry is null)
        {
            var message =
                $"{nameof(GetNotifiedStateAsync)} - No Entry found for transmissionId: {transmissionId} &  clientAppId: {clientAppId}";
            _log.Error(message);
            // A missing row is reported as TransmissionIdNotFoundException, not as a null state.
            throw new TransmissionIdNotFoundException(transmissionId, message);
        }

        // The state itself can still be null when the row exists but NotifiedState is absent or
        // not an integer.
        return entry.Value.Item3;
    }

    /// <inheritdoc />
    public async Task PersistSubscriberAsync(ClientAppId clientAppId, TransmissionId transmissionId,
        CancellationToken ct)
    {
        //Here we need to Add or Update the Notification status table. We check whether the given record exists
        //based on that we insert or update the table with notified state

        ct.ThrowIfCancellationRequested();

        using var cts = LinkToken(ct);
        var cancellationToken = cts.Token;

        try
        {
            var existingNotificationRow =
                await GetSubscriberNotificationEntryAsync(transmissionId, clientAppId, ct).ConfigureAwait(false);

            // Marks the pair as subscribed with Subscribed set to 1, and refreshes NotifiedTime,
            // which also keeps the row from expiring during cleanup.
            List<IDbDataParameter> notifiedStatusParameters =
            [
                await CreateParameterAsync("TransmissionId", transmissionId, ct).ConfigureAwait(false),
                await CreateParameterAsync(nameof(ClientAppId), clientAppId, ct).ConfigureAwait(false),
                await CreateParameterAsync("NotifiedTime", DateTime.UtcNow, ct).ConfigureAwait(false),
                await CreateParameterAsync("Subscribed", 1, DbType.Int32, ct).ConfigureAwait(false)
            ];

            // With no row yet, a subscription row is inserted with no notified state.
            if (existingNotificationRow is null)
            {
                //Add the notification details to the table
                await _dataStore.CreateRecordByReferenceAsync(SubscriberNotifications(), notifiedStatusParameters, ct)
                    .ConfigureAwait(false);
            }
            else
            {
                //Update the notification to the table
                List<IDbDataParameter> updateWhereParameters =
                [
                    await CreateParameterAsync("TransmissionId", transmissionId, ct).ConfigureAwait(false),
                    await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false),
                ];

                // The update writes only the four listed columns, so an existing NotifiedState
                // value is not among the values written.
                var records = await _dataStore
                    .UpdateRecordByReferenceAsync(SubscriberNotifications(), updateWhereParameters,
                        notifiedStatusParameters, cancellationToken).ConfigureAwait(false);

                // Exactly one row must be updated for the pair.
                if (records != 1)
                {
                    throw new DataStoreException("Failed to add or update a record to the notification status");
                }
            }
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while trying to add or update a record to the notification status ({transmissionId}): {ex}");
            throw;
        }
        catch (Exception ex)
        {
            _log.Error(
                $"An unexpected exception occurred while trying to add or update a record to the notification status ({transmissionId}): {ex}");
            throw ExceptionToDataStoreException(ex);
        }
    }

    /// <inheritdoc />
    public async Task<List<(ClientAppId, TransmissionId)>> GetSubscribersAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        var result = new List<(ClientAppId, TransmissionId)>();

        using var cts = LinkToken(ct);
        var cancellationToken = cts.Token;

        try
        {
            // Only rows whose Subscribed column equals 1 are read.
            IDbDataParameter subscribedParameter = await CreateParameterAsync("Subscribed", 1, DbType.Int32, cancellationToken)
                .ConfigureAwait(false);
            // A single condition is passed, so the AND combiner has nothing to join.
            var conditions = new[] { (subscribedParameter, "=") };
            var notifications = await _dataStore
                .ReadRecordByReferenceAsync(SubscriberNotifications(), conditions, "AND", cancellationToken)
                .ConfigureAwait(false);

            // Only the first table of the result set is read. A null result set gives an empty
            // list.
            var subParams = notifications?.Tables[0].Rows;

            if (subParams != null)
            {
                for (int i = 0; i < subParams.Count; i++)
                {
                    // Column values are converted with ToString and wrapped in id types, in table
                    // row order.
                    var transmissionId = new TransmissionId(subParams[i]["TransmissionId"].ToString()!);
                    var clientAppId = new ClientAppId(subParams[i]["ClientAppId"].ToString()!);

                    // Pairs are returned as (client app, transmission), the reverse of the order
                    // used by the lookup methods.
                    if (transmissionId is not null && clientAppId is not null)
                    {
                        result.Add((clientAppId, transmissionId));
                    }
                }
            }

            return result;
        }
        catch (DataStoreException ex)
        {
            _log.Error($"A {nameof(DataStoreException)} exception occurred while retrieving subscriptions.: {ex}");
            throw;
        }
        catch (Exception ex)
        {
            _log.Error($"An unexpected exception occurred while retrieving subscriptions.: {ex}");
            throw;
        }
    }

    /// <inheritdoc />
    public async Task RemoveSubscriberAsync(ClientAppId clientAppId, TransmissionId transmissionId,
        CancellationToken ct)
    {
        // Checks the caller's token before linking, so an already cancelled call never touches the
        // store.
        ct.ThrowIfCancellationRequested();

        using var cts = LinkToken(ct);
        var cancellationToken = cts.Token;

        try
        {
            var existingNotificationRow =
                await GetSubscriberNotificationEntryAsync(transmissionId, clientAppId, ct).ConfigureAwait(false);

            // Unsubscribing keeps the row but sets Subscribed to 0, which removes the pair from
            // the GetSubscribersAsync results.
            List<IDbDataParameter> notifiedStatusParameters =
            [
                await CreateParameterAsync("TransmissionId", transmissionId, ct).ConfigureAwait(false),
                await CreateParameterAsync(nameof(ClientAppId), clientAppId, ct).ConfigureAwait(false),
                await CreateParameterAsync("NotifiedTime", DateTime.UtcNow, ct).ConfigureAwait(false),
                await CreateParameterAsync("Subscribed", 0, DbType.Int32, ct).ConfigureAwait(false)
            ];

            // A missing row is inserted first, so the update below always has a row to match.
            if (existingNotificationRow is null)
            {
                //Add the notification details to the table
                await _dataStore.CreateRecordByReferenceAsync(SubscriberNotifications(), notifiedStatusParameters, ct)
                    .ConfigureAwait(false);
            }

            //Update the notification to the table
            List<IDbDataParameter> updateWhereParameters =
            [
                await CreateParameterAsync("TransmissionId", transmissionId, ct).ConfigureAwait(false),
                await CreateParameterAsync("ClientAppId", clientAppId, ct).ConfigureAwait(false),
            ];

            // The update runs on both paths. When the row was just inserted, it writes the same
            // values again.
            var records = await _dataStore
                .UpdateRecordByReferenceAsync(SubscriberNotifications(), updateWhereParameters,
                    notifiedStatusParameters, cancellationToken).ConfigureAwait(false);

            // The update must affect exactly one row for the pair.
            if (records != 1)
            {
                throw new DataStoreException("Failed to add or update a record to the notification queue");
            }
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while trying to add or update a record to the notification status ({transmissionId}): {ex}");
            throw;
        }
        catch (Exception ex)
        {
            _log.Error(
                $"An unexpected exception occurred while trying to add or update a record to the notification status ({transmissionId}): {ex}");
            throw ExceptionToDataStoreException(ex);
        }
    }

    /// <inheritdoc />
    public async Task RequeueItemAsync(DateTimeOffset newTime, TransmissionDataUnit item, CancellationToken ct)
    {
        // This linked source is not passed to the calls below; they link the caller's token
        // themselves.
        using var cts = LinkToken(ct);

        ct.ThrowIfCancellationRequested();

        // The old row and file are removed, but the cached files are kept, because the same data
        // unit is stored again with its new action time.
        await RemoveQueueItemAsync(item.Id, false, ct).ConfigureAwait(false);
        // The item is stored again with a new row using the new time and a freshly written file.
        await PersistQueueItemAsync(newTime, item, ct).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public AgentPluginInfo GetAgentPluginInfo() => new()
    {
        PluginName = Name,
        PluginGuid = PluginInformation.Transmission.DataManager.Guid,
        PluginVersion = "3.5.13.8973",
        PluginDescription = Description,
        PluginEnabled = true,
        PluginApiVersion = "3.5.13.8973"
    };

    /// <inheritdoc />
    public void OnStartPlugin()
    {
        // Disposable runs its callback when the using block ends, so "Started" is logged right
        // after "Starting" because the block is empty.
        _log.Trace($"{nameof(OnStartPlugin)}: Starting...");
        using (new Disposable(() => { _log.Trace($"{nameof(OnStartPlugin)}: Started"); }, _log))
        {
        }
    }

    /// <inheritdoc />
    public void OnStopPlugin()
    {
        _log.Trace($"{nameof(OnStopPlugin)}: Stopping...");
        // The "Stopped" message is logged only after Dispose below has returned.
        using (new Disposable(() => { _log.Trace($"{nameof(OnStopPlugin)}: Stopped"); }, _log))
        {
            // Dispose cancels the shared token source, which ends any blocking Wait still running
            // in OnBaseInitialized or in the condition handler.
            Dispose(disposing: true);
        }
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // The base class is disposed on every call, even when this class's own cleanup has already
        // run.
        base.Dispose(disposing);

        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // Cancelling before disposing lets tasks waiting on this token stop. The field is then
            // cleared so it is not released twice.
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
        }

        _disposed = true;
    }

    /// <summary>
    ///     Called when the <see cref="BaseDataManager" /> base class indicates it has finished initialization.
    /// </summary>
    /// <param name="state">The most recent initialization state being conveyed.</param>
    private void OnBaseInitialized(InitializationState state)
    {
        // Only the Initialized state matters; other states leave every flag unchanged.
        if (state is not InitializationState.Initialized)
        {
            return;
        }

        _baseInitialized = state is InitializationState.Initialized;

        try
        {
            // These steps block a thread-pool thread in a fixed order: known applications first,
            // then the queue, subscriber notification and status tables. Each Wait throws when the
            // token is cancelled.
            AddKnownAppsAsync(_knownApplications, _tokenSource.Token).Wait(_tokenSource.Token);

            CreateTransmissionTablesAsync(_tokenSource.Token).Wait(_tokenSource.Token);
            CreateSubscriberNotificationsTablesAsync(_tokenSource.Token).Wait(_tokenSource.Token);
            CreateTransmissionStatusTablesAsync(_tokenSource.Token).Wait(_tokenSource.Token);

            // Condition tracking is set up only when the data store can report plugin conditions.
            // The current condition is handled once, synchronously, before the handler is
            // attached, so the starting state is taken into account.
            if (_dataStore is IFrameworkPluginConditionNotification dataStoreConditionNotifier)
            {
                DataStorePluginConditionChangeHandlerAsync().GetAwaiter().GetResult();
                dataStoreConditionNotifier.PluginConditionChangeHandler += OnDataManagerPluginConditionChange;
            }

            // Reached only if every step above succeeded. Any exception skips it and is logged, so
            // the readiness predicates never all hold and initialization is not signalled.
            _initialized = true;
            // Signals only when all five predicates are true, including the three table handles
            // set above.
            if (_notificationSupport.InitializationConditionsMet())
            {
                _notificationSupport.SignalInitialization();
            }
        }
        catch (Exception ex)
        {
            _log.Error($"An exception occurred while initializing {nameof(TransmissionDataManager)}")
                .Debug(ex);
        }
    }

    private async Task DataStorePluginConditionChangeHandlerAsync()
    {
        var cancellationToken = _pluginConditionCancellation.Token;
        // Reads the condition before taking the lock. The value is then evaluated while the lock
        // is held.
        PluginCondition? dataManagerPluginCondition = await (_dataStore as IFrameworkPluginConditionNotification)?.CurrentConditionAsync();

        // The spin lock lets only one handler run at a time and waits at most 30 seconds for it.
        using var asyncLock = await _asyncSpinLock.SpinAsync(TimeSpan.FromSeconds(30), cancellationToken)
            .ConfigureAwait(false);
        // An error condition only sets the flag, and a running condition recreates tables only if
        // the flag is set. Any other condition is ignored.
        switch (dataManagerPluginCondition)
        {
            case PluginErrorCondition:
                _log?.Info($"{nameof(DataStorePluginConditionChangeHandlerAsync)} - Plugin is in an error condition");
                // Indicate in the occurrence of a new dm error condition that the framework is no longer connected.
                _didLoseDataManagerConnection = true;
                break;
            case PluginRunningCondition:
                _log?.Info(
                    $"{nameof(DataStorePluginConditionChangeHandlerAsync)} - Plugin is in a running condition, recreating tables...");
                // At startup no error has been seen yet, so a running condition creates nothing
                // here because OnBaseInitialized has just created the tables.
                if (_didLoseDataManagerConnection)
                {
                    // CreateIfMissing keeps existing tables. These calls replace the table handles
                    // and make sure the tables exist after the store comes back.
                    CreateTransmissionTablesAsync(_tokenSource.Token).Wait(_tokenSource.Token);
                    CreateSubscriberNotificationsTablesAsync(_tokenSource.Token).Wait(_tokenSource.Token);
                    CreateTransmissionStatusTablesAsync(_tokenSource.Token).Wait(_tokenSource.Token);

                    // Cleared only after all three creations finished, so a failure leaves the
                    // flag set and the next running condition tries again.
                    _didLoseDataManagerConnection = false;
                }

                break;
        }
    }

    /// <summary>
    ///     Handles plugin events aimed at the <see cref="IDataStorePlugin" /> used by this class.
    /// </summary>
    /// <param name="sender">Provides the type and value identifying the source of the occurrence/notification</param>
    /// <param name="e">The event arguments to associate with the occurrence.</param>
    /// <remarks>
    ///     Because the source of the occurrence is a plugin type instance, the underlying value is stored as an <c>object</c>
    ///     to
    ///     avoid undue type and assembly dependencies. Interpret the value stored in the <paramref name="sender" />
    ///     accordingly.
    /// </remarks>
    private void OnDataManagerPluginConditionChange(object? sender, EventArgs e)
    {
        // Starts the asynchronous handler and returns at once without awaiting it. Concurrent
        // calls are serialized by _asyncSpinLock inside the handler.
        DataStorePluginConditionChangeHandlerAsync();
    }

    /// <summary>
    ///     Creates the transmission's sql tables.
    /// </summary>
    private async Task CreateTransmissionTablesAsync(CancellationToken ct)
    {
        // The returned scope logs entry now and exit when it is disposed at the end of the method.
        using var _ = DebugEx.TraceEntryAndExit();

        // TransmissionId is the primary key, so an id can be queued only once. ActionTime is
        // declared unique, so two queue items cannot share the same action time.
        ColumnInfo[] columnInfo =
        [
            new("TransmissionId", typeof(Guid), ColumnConstraint.PrimaryKey),
            new("ActionTime", typeof(DateTimeOffset), ColumnConstraint.Unique)
        ];

        // Creates the table only if it is missing, keeping existing rows, and stores the handle
        // used by TransmissionQueue().
        _transmissionQueue = await _dataStore.CreateTableReferenceAsync("TransmissionQueue",
            new VersionInfo(0, 0, 0, 1), columnInfo,
            CreationDisposition.CreateIfMissing, ct).ConfigureAwait(false);
    }

    /// <summary>
    ///     Creates the client notification's sql table.
    /// </summary>
    private async Task CreateSubscriberNotificationsTablesAsync(CancellationToken ct)
    {
        using var _ = DebugEx.TraceEntryAndExit();

        // No key constraint is declared on these columns. The pair index added below is what keeps
        // one row per transmission and client app.
        ColumnInfo[] columnInfo =
        [
            new("TransmissionId", typeof(Guid), ColumnConstraint.NotNull),
            new(nameof(ClientAppId), typeof(Guid), ColumnConstraint.None),
            new("NotifiedState", typeof(int), ColumnConstraint.None),
            new("NotifiedTime", typeof(DateTime), ColumnConstraint.None),
            new("Subscribed", typeof(bool), ColumnConstraint.None)
        ];

        // The handle is assigned before the index is added, so the index call can refer to it.
        _subscriberNotifications = await _dataStore.CreateTableReferenceAsync("SubscriberNotification",
            new VersionInfo(0, 0, 0, 1), columnInfo,
            CreationDisposition.CreateIfMissing, ct).ConfigureAwait(false);

        // The composite index on the transmission id and client app id is what the
        // insert-or-update lookups filter by. The index is created only if it is missing, so this can run again after the data
        // store reconnects.
        IDbDataParameter[] indexColumns =
        [
            await CreateParameterAsync("TransmissionId", null, DbType.Guid, ct).ConfigureAwait(false),
            await CreateParameterAsync(nameof(ClientAppId), null, DbType.Guid, ct).ConfigureAwait(false)
        ];

        // UniqueThrow is passed so the index is unique on the (transmission id, client app id)
        // pair.
        await _dataStore
            .AddIndexByReferenceAsync(_subscriberNotifications, indexColumns, UniqueIndexBehavior.UniqueThrow, ct)
            .ConfigureAwait(false);
    }

    /// <summary>
    ///     Creates the transmission status's sql table.
    /// </summary>
    private async Task CreateTransmissionStatusTablesAsync(CancellationToken ct)
    {
        using var _ = DebugEx.TraceEntryAndExit();

        // The columns written by PersistCurrentNotificationStateAsync. UpdatedTime is also the
        // column RemoveExpiredEntriesAsync compares against the cutoff.
        ColumnInfo[] columnInfo =
        [
            new("TransmissionId", typeof(Guid), ColumnConstraint.NotNull),
            new(nameof(ClientAppId), typeof(Guid), ColumnConstraint.None),
            new("CurrentState", typeof(int), ColumnConstraint.None),
            new("Transmitter", typeof(string), ColumnConstraint.None),
            new("UpdatedTime", typeof(DateTime), ColumnConstraint.None),
            new("StatusMessage", typeof(string), ColumnConstraint.None)
        ];

        _transmissionStatus = await _dataStore.CreateTableReferenceAsync("TransmissionStatus",
            new VersionInfo(0, 0, 0, 1), columnInfo,
            CreationDisposition.CreateIfMissing, ct).ConfigureAwait(false);

        // The same unique pair index as the subscriber table, matching the lookups in
        // GetTransmissionNotificationEntryAsync.
        IDbDataParameter[] indexColumns =
        [
            await CreateParameterAsync("TransmissionId", null, DbType.Guid, ct).ConfigureAwait(false),
            await CreateParameterAsync(nameof(ClientAppId), null, DbType.Guid, ct).ConfigureAwait(false)
        ];

        await _dataStore
            .AddIndexByReferenceAsync(_transmissionStatus, indexColumns, UniqueIndexBehavior.UniqueThrow, ct)
            .ConfigureAwait(false);
    }

    private RegisteredObject TransmissionQueue()
    {
        // These accessors throw until the matching table has been created, so store calls made
        // before initialization fail here, not inside the data store.
        return _transmissionQueue ?? throw new NullReferenceException(nameof(_transmissionQueue));
    }

    private RegisteredObject SubscriberNotifications()
    {
        return _subscriberNotifications ?? throw new NullReferenceException(nameof(_subscriberNotifications));
    }

    private RegisteredObject TransmissionsStatus()
    {
        return _transmissionStatus ?? throw new NullReferenceException(nameof(_transmissionStatus));
    }

    /// <summary>
    /// Failures are returned as a flag and an exception instead of being thrown, so callers can
    /// undo earlier steps before they report an error.
    /// </summary>
    private async Task<(bool success, Exception? ex)> AddQueueItemToTableAsync(TransmissionId id,
        DateTimeOffset actionTime, CancellationToken ct)
    {
        try
        {
            List<IDbDataParameter> parameters =
            [
                await CreateParameterAsync("TransmissionId", id, ct).ConfigureAwait(false),
                await CreateParameterAsync("ActionTime", actionTime, ct).ConfigureAwait(false)
            ];

            var count = await _dataStore.CreateRecordByReferenceAsync(TransmissionQueue(), parameters, ct)
                .ConfigureAwait(false);

            // Any count other than one is turned into an exception, which the catch below then
            // returns as a failed result.
            if (count != 1)
            {
                throw new DataStoreException("Failed to add a record to the transmission queue");
            }

            return (true, null);
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while persisting a queue reference ({id}): {ex}");
            return (false, ex);
        }
        catch (Exception ex)
        {
            _log.Error($"An unexpected exception occurred while persisting a queue reference ({id}): {ex}");
            return (false, ex);
        }
    }

    private async Task<(bool success, Exception? ex)> StoreDataUnitAsync(TransmissionDataUnit dataUnit,
        CancellationToken ct)
    {
        try
        {
            // TypeNameHandling.All writes type names into the JSON so that derived types inside
            // the data unit can be read back by RetrieveFileAsync.
            var json = JsonConvert.SerializeObject(dataUnit, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            });

            // The JSON is first written to a temporary file, because the secure file store takes a
            // file path.
            var tempFilePath = Path.GetTempFileName();
            await File.WriteAllTextAsync(tempFilePath, json, ct);

            // Stored under the transmission id's string form with the 30-day retention, the same
            // key used for retrieval and removal.
            await SecureFileStorePlugin.StoreFileAsync(
                new SecureFileId(dataUnit.Id.ToString()),
                tempFilePath,
                _retentionDuration,
                ct);

            File.Delete(tempFilePath);

            return (true, null);
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while persisting a queue item ({dataUnit.Id}): {ex}");
            return (false, ex);
        }
        catch (Exception ex)
        {
            _log.Error($"An unexpected exception occurred while persisting a queue item ({dataUnit.Id}): {ex}");
            // Errors are returned rather than thrown, so PersistQueueItemAsync can delete the row
            // it already added.
            return (false, ex);
        }
    }

    private async Task<(bool success, Exception? ex)> RemoveItemFromTableAsync(TransmissionId id, CancellationToken ct)
    {
        try
        {
            IDbDataParameter parameter = await CreateParameterAsync("TransmissionId", id, ct);
            // Deletes rows whose TransmissionId equals the id. The three extra null arguments pass
            // no further conditions.
            var count = await _dataStore.DeleteRecordByReferenceAsync(TransmissionQueue(), parameter, "=",
                null, null, null, ct);

            // Exactly one deleted row counts as success; a missing row gives a failed result.
            if (count != 1)
            {
                throw new DataStoreException("Failed to remove a record from the transmission queue");
            }

            return (true, null);
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while removing a queue item ({id}): {ex}");
            return (false, ex);
        }
        catch (Exception ex)
        {
            _log.Error($"An unexpected exception occurred while removing a queue item ({id}): {ex}");
            return (false, ex);
        }
    }

    private async Task<(bool success, Exception? ex)> RemoveFileFromStoreAsync(TransmissionId id, CancellationToken ct)
    {
        try
        {
            // Errors from the plugin are captured below so RemoveQueueItemAsync can put the row
            // back.
            await SecureFileStorePlugin.RemoveFileAsync(new SecureFileId(id.ToString()), ct);

            return (true, null);
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while removing a data unit ({id}): {ex}");
            return (false, ex);
        }
        catch (Exception ex)
        {
            _log.Error($"An unexpected exception occurred while removing a data unit ({id}): {ex}");
            return (false, ex);
        }
    }

    /// <summary>
    /// Used by RemoveQueueItemAsync before the row is deleted. It throws if no row is found, so a
    /// missing row stops the removal before anything changes.
    /// </summary>
    private async Task<DateTimeOffset> GetActionTimeByIdAsync(TransmissionId id, CancellationToken ct)
    {
        try
        {
            var parameter = await CreateParameterAsync("TransmissionId", id, ct);

            var results = await _dataStore
                .ReadRecordByReferenceAsync(TransmissionQueue(), new[] { (parameter, "=") }, "AND", ct)
                .ConfigureAwait(false);

            // A null result, no tables, or an empty first table all count as the row being absent.
            if (results?.Tables?.Count is null or 0 || results.Tables[0].AsEnumerable() is not { } tableRows ||
                tableRows.Count() == 0)
            {
                var message = $"Failed to retrieve the row for a record we previously inserted: {id}";
                _log.Error(message);
                throw new DataStoreException(message);
            }

            // The first row's ActionTime text is parsed with the data store's date format parser.
            return await _dataStore.ParseDateTimeDbFormatAsync(tableRows.FirstOrDefault()?.Field<string>("ActionTime"), ct);
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while retrieving the action time ({id}): {ex}");
            throw;
        }
        catch (Exception ex)
        {
            _log.Error($"An unexpected exception occurred while retrieving the action time ({id}): {ex}");
            throw;
        }
    }

    private DataStoreException ExceptionToDataStoreException(Exception ex)
    {
        // An existing DataStoreException is returned unchanged, so it is not wrapped twice; any
        // other exception becomes the inner exception of a new one.
        return ex as DataStoreException ?? new DataStoreException(ex);
    }

    private DataStoreException GetGenericDataStoreException(string msg)
    {
        return new DataStoreException(msg);
    }

    /// <summary>
    /// Returns null unless exactly one subscriber notification row matches both the transmission id
    /// and the client app id.
    /// </summary>
    private async Task<(TransmissionId, ClientAppId, TransmissionState?, bool)?>
        GetSubscriberNotificationEntryAsync(TransmissionId transmissionId, ClientAppId clientAppId, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        using var cts = LinkToken(ct);
        var cancellationToken = cts.Token;

        try
        {
            IDbDataParameter transmissionIdParameter =
                await CreateParameterAsync("TransmissionId", transmissionId, cancellationToken);
            var uuidParam = (transmissionIdParameter, "=");

            IDbDataParameter subscriberIdParam = await CreateParameterAsync(nameof(ClientAppId),
                clientAppId, cancellationToken);
            var subscriberIdParameter = (subscriberIdParam, "=");
            var conditions = new[] { uuidParam, subscriberIdParameter };

            var resultSet = await _dataStore
                .ReadRecordByReferenceAsync(SubscriberNotifications(), conditions, "AND", cancellationToken)
                .ConfigureAwait(false);

            // Zero matching rows and more than one matching row both give null, which the write
            // methods treat as "insert".
            var row = resultSet?.Tables[0].Rows is { Count: 1 } rows ? rows[0] : null;
            if (row is null)
            {
                return null;
            }

            // The state stays null when the column is missing or its text is not an integer, for
            // example a database null that converts to an empty string.
            TransmissionState? notifiedState = null;
            if (row.Table.Columns.Contains("NotifiedState")
                && int.TryParse(row["NotifiedState"].ToString(), out var notifiedStateInt))
            {
                notifiedState = (TransmissionState)notifiedStateInt;
            }

            // Subscribed falls back to false when its text is not a recognised boolean value.
            bool.TryParse(row["Subscribed"].ToString(), out var subscribed);

            // The returned ids are the arguments passed in, not values read from the row.
            return (transmissionId, clientAppId, notifiedState, subscribed);
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while retrieving notification entry ({transmissionId}): {ex}");
            throw;
        }
        catch (Exception ex)
        {
            _log.Error(
                $"An unexpected exception occurred while retrieving the notification entry ({transmissionId}): {ex}");
            throw;
        }
    }

    private async Task<(TransmissionId, ClientAppId, TransmissionState, string, DateTimeOffset?)?>
        GetTransmissionNotificationEntryAsync(TransmissionId transmissionId, ClientAppId clientAppId,
            CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        using var cts = LinkToken(ct);
        var cancellationToken = cts.Token;

        try
        {
            IDbDataParameter transmissionIdParameter =
                await CreateParameterAsync("TransmissionId", transmissionId, cancellationToken);
            var uuidParam = (transmissionIdParameter, "=");

            IDbDataParameter subscriberIdParam = await CreateParameterAsync(nameof(ClientAppId),
                clientAppId, cancellationToken);
            var subscriberIdParameter = (subscriberIdParam, "=");
            var conditions = new[] { uuidParam, subscriberIdParameter };

            var resultSet = await _dataStore
                .ReadRecordByReferenceAsync(TransmissionsStatus(), conditions, "AND", cancellationToken)
                .ConfigureAwait(false);

            // Like the subscriber lookup, anything but exactly one matching row returns null.
            var row = resultSet?.Tables[0].Rows is { Count: 1 } rows ? rows[0] : null;
            if (row is null)
            {
                return null;
            }

            // Unlike NotifiedState, an unreadable CurrentState is treated as a store failure and
            // throws.
            if (int.TryParse(row["CurrentState"].ToString(), out var currentStateInt) == false)
            {
                throw new DataStoreException("Failed to get current state");
            }

            DateTimeOffset? updatedTime = null;
            // A database null leaves the update time as null; any other value must parse as a date
            // and time or the method throws.
            if (row["UpdatedTime"] != DBNull.Value)
            {
                if (DateTimeOffset.TryParse(row["UpdatedTime"].ToString(), out var updatedTmDt) == false)
                {
                    throw new DataStoreException("Failed to get updated time");
                }

                updatedTime = updatedTmDt;
            }

            // A missing message is returned as an empty string, so callers never receive a null
            // message.
            var statusMessage = row["StatusMessage"] as string;

            return (transmissionId, clientAppId, (TransmissionState)currentStateInt, statusMessage ?? string.Empty,
                updatedTime);
        }
        catch (DataStoreException ex)
        {
            _log.Error(
                $"A {nameof(DataStoreException)} exception occurred while retrieving the transmission status entry ({transmissionId}): {ex}");
            throw;
        }
        catch (Exception ex)
        {
            _log.Error(
                $"An unexpected exception occurred while retrieving the transmission status entry ({transmissionId}): {ex}");
            throw;
        }
    }

    /// <summary>
    /// Deletes status rows whose UpdatedTime, and subscriber rows whose NotifiedTime, is at or
    /// before the cutoff. Queue rows and stored files are not touched here.
    /// </summary>
    private async Task RemoveExpiredEntriesAsync(DateTime expiryDateTime, CancellationToken ct)
    {
        IDbDataParameter transmissionStatusParameter =
            await CreateParameterAsync("UpdatedTime", expiryDateTime, ct).ConfigureAwait(false);

        // The "<=" operator includes rows whose time equals the cutoff exactly.
        var deletedTransmissionStatusRows = await _dataStore.DeleteRecordByReferenceAsync(TransmissionsStatus(),
            transmissionStatusParameter, "<=", null, null, null, ct).ConfigureAwait(false);

        _log.Trace(
            $"Removed {deletedTransmissionStatusRows} {nameof(TransmissionsStatus)} entries(s) created before or on {expiryDateTime}");

        IDbDataParameter notificationStatusParameter =
            await CreateParameterAsync("NotifiedTime", expiryDateTime, ct).ConfigureAwait(false);

        // Subscriber rows are removed in a separate call, after the status rows. A failure in the
        // first delete skips this one.
        var deletedSubscriberNotificationRows = await _dataStore.DeleteRecordByReferenceAsync(SubscriberNotifications(),
            notificationStatusParameter, "<=", null, null, null, ct).ConfigureAwait(false);

        _log.Trace(
            $"Removed {deletedSubscriberNotificationRows} {nameof(SubscriberNotifications)} entries(s) created before or on {expiryDateTime}");
    }

    /// <inheritdoc/>
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <inheritdoc/>
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        // Initialization state comes from the notification support, not from the base class.
        return await _notificationSupport.GetCurrentInitializationStateAsync();
    }

    /// <inheritdoc />
    protected override async Task OnInitializationCompleteAsync(CancellationToken ct)
    {
        // Completion of the base initialization waits until this plugin's own startup has been
        // signalled.
        await _notificationSupport.WaitUntilStartedAsync(ct).ConfigureAwait(false);
    }

    /// <inheritdoc />
    protected override async Task PeriodicCleanupAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // Retries as long as the wait fails with a DtpException, with no delay between attempts.
        // Cancellation and any other exception end the loop by propagating.
        while (true)
        {
            try
            {
                await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
                break;
            }
            catch (DtpException e)
            {
                _log.Info($"{nameof(TransmissionDataManager)} not ready for cleanup: {e}");
                continue;
            }
        }

        var timestamp = DateTime.UtcNow;
        var retentionDuration = await GetRetentionDurationAsync().ConfigureAwait(false);
        // The cutoff is the current UTC time minus the 30-day retention. For example, a run at
        // noon removes rows stamped at or before noon thirty days earlier, matching the UTC times
        // written by the persist methods.
        var expiredTime = timestamp.Subtract(retentionDuration);
        await RemoveExpiredEntriesAsync(expiredTime, ct).ConfigureAwait(false);
    }
}
