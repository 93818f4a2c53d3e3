using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json;
using DbType = System.Data.DbType;

namespace Torritix.TechHub.Analytics.DataManager
{
    /// <summary>
    ///  Analytics DataManager. Saves and retrieves instrumentation and analysis data
    /// </summary>
    [DtpPlugin("{7655467a-8988-4e0b-879a-db79ca2d6c4a}", Name, Description)]
    [DtpPublisher]
    [PublishedInterface(typeof(IDataManager))]
    [PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}",
					Version = "3.5.13.8973",
                    AllowDynamicResolving = true)]
    public sealed partial class AnalyticsDataManager : BaseDataManager, IDataManager
    {
        private const string Name = "Analytics Data Manager Plugin";
        private const string LogId = "AnalyDataManager";
        private const string Description = "Provides access to analytics data and entity methods";
        /// <summary>
        /// Reported through GetRetentionDurationAsync. Thirty days is how long stored data is kept.
        /// </summary>
        private readonly TimeSpan _retentionDuration = TimeSpan.FromDays(30);
        private readonly CancellationTokenSource _pluginConditionCancellation = new();
        private bool _baseInitialized;
        /// <summary>
        /// The ID associated with the analysis results table. Valid during a data management session.
        /// </summary>
        private RegisteredObject _analysisResults;

        /// <summary>
        /// The ID associated with the alert results table. Valid during a data management session.
        /// </summary>
        private RegisteredObject _alertResults;

        /// <summary>
        /// The ID associated with the analysis results reference table. Valid during a data management session.
        /// </summary>
        private RegisteredObject _analysisIdsReference;

        /// <summary>
        /// The ID associated with the alert results reference table. Valid during a data management session.
        /// </summary>
        private RegisteredObject _alertIdsReference;

        /// <summary>
        /// The ID associated with the analysis results that client App Ids requested and saved. Valid during a data management session.
        /// </summary>
        private RegisteredObject _analysisRequestingAppIds;

        /// <summary>
        /// The ID associated with the alert results that client App Ids requested and saved. Valid during a data management session.
        /// </summary>
        private RegisteredObject _alertRequestingAppIds;

        /// <summary>
        /// The ID associated with the analysis and alert datatypes. Valid during a data management session.
        /// </summary>
        private RegisteredObject _datatypes;

        /// <summary>
        /// The ID associated with the custom alerts. Valid during a data management session.
        /// </summary>
        private RegisteredObject _customAlerts;

        /// <summary>
        /// The ID associated with the alert subscriptions. Valid during a data management session.
        /// </summary>
        private RegisteredObject _alertSubscriptions;

        /// <summary>
        /// Helper to handle <see cref="IConfigurationProfilePersistence"/> method calls
        /// </summary>
        private ConfigurationProfileDataManagerHelper _configurationProfiles;
        private readonly InitializationNotificationSupport _notificationSupport;
        private AsyncSpinLock _asyncSpinLock = new();
        private bool _didLoseDataManagerConnection;
        private bool _initialized;
        private bool _disposed;
        private readonly ClientAppId _alertManagerAppId = new("{ef49f010-23d3-4ce6-9cfc-2921c82b8500}");

        /// <summary>
        /// These applications are registered in addition to the shared known-application list once
        /// the tables exist.
        /// </summary>
        private readonly List<ClientApplication> _knownApplications = ApplicationContracts.KnownApplications.Concat(new[]
        {
            new ClientApplication(new ClientAppId("{675f1370-b7ce-4113-8d6e-a128ee3bb74b}"), "SampleSubAgent"),
            new ClientApplication(new ClientAppId("{7153e2d7-bb0d-4771-b88d-3661ab18de25}"), "DTMUtil"),
        }).ToList();

        /// <summary>
        /// Both profiles start out disabled and list no datatypes.
        /// </summary>
        private readonly List<ConfigurationProfile> _knownConfigurationProfiles =
        [
            new ConfigurationProfile
            {
                ProfileId = new ProfileId("{087caa3e-1d04-4ac5-ab49-027a314bbfa3}"),
                ProfileName = "DDV_Data_Parity",
                AssociatedClientApplications = [ApplicationContracts.Application("DDVLite")],
                DatatypeIds = Enumerable.Empty<DatatypeId>(),
                State = ProfileState.Disabled // Create this one as disabled for some sample testing
            },

            new ConfigurationProfile
            {
                ProfileId = new ProfileId("{75093bec-c81f-43ba-b2d1-885c29552202}"),
                ProfileName = "Generic_Profile",
                AssociatedClientApplications =
                [
                    new ClientApplication(new ClientAppId("{675f1370-b7ce-4113-8d6e-a128ee3bb74b}"), "SampleSubAgent")
                ],
                DatatypeIds = Enumerable.Empty<DatatypeId>(),
                State = ProfileState.Disabled // create this one as disabled for some sample testing
            },
        ];

		#region Plugin management API

		public ValueTask<TimeSpan> GetRetentionDurationAsync()
        {
            return new ValueTask<TimeSpan>(_retentionDuration);
        }

        public AgentPluginInfo GetAgentPluginInfo() => new()
        {
            PluginName = Name,
            PluginGuid = PluginInformation.Analytics.DataManager.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };

        public void OnStartPlugin()
        {
            _log.Trace($"{nameof(OnStartPlugin)}: Starting...");

            // The "Started" trace is written when this using variable is disposed at the end of
            // the method.
            using var logDispose = new Disposable(() => { _log.Trace($"{nameof(OnStartPlugin)}: Started"); }, _log);
        }

        public void OnStopPlugin()
        {
            _log.Trace($"{nameof(OnStopPlugin)}: Stopping...");

            using var logDispose = new Disposable(() => { _log.Trace($"{nameof(OnStopPlugin)}: Stopped"); }, _log);

            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            // The base is disposed on every call. Only the local token cleanup is guarded by
            // _disposed.
            base.Dispose(disposing);

            if (_disposed)
                return;

            if (disposing)
            {
                // Cancelling the shared token stops pending waits and linked operations before it
                // is disposed.
                _tokenSource?.Cancel();
                _tokenSource?.Dispose();
                _tokenSource = null;
            }

            _disposed = true;
        }

        #endregion

        public AnalyticsDataManager(IAgent? agent) : base(LogId, SupportFlags.Streaming | SupportFlags.Registration, "Analytics")
        {
            // Startup is signalled only when every one of these conditions holds: the base is
            // ready, local setup has finished, and every registered table and the profile helper
            // exist.
            _notificationSupport = new InitializationNotificationSupport(this, _log, [
                () => _baseInitialized,
                () => _initialized,
                () => _analysisResults != null && _alertResults != null,
                () => _analysisIdsReference != null && _alertIdsReference != null,
                () => _analysisRequestingAppIds != null && _alertRequestingAppIds != null,
                () => _datatypes != null,
                () => _configurationProfiles != null,
                () => _customAlerts != null,
                () => _alertSubscriptions != null
            ]);

            _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

            // Connecting runs in the background so the constructor returns at once. An exception
            // rethrown here ends up in an unobserved task and does not reach the code that
            // constructed the plugin.
            _ = Task.Run(async () =>
            {
                try
                {
                    // Set up to handle the initialization state change event from the base plugin that would
                    // subsequently allow us to change our own initialization state.
                    _tokenSource ??= new CancellationTokenSource();
                    // The handler is attached before connecting so that the base's Initialized
                    // state change is not missed.
                    base.InitializationStateNotification += OnBaseInitialized;

                    // If we didn't get a valid configuration file for File datastore, don't continue
                    if (!await ValidateDatastoreAsync(_tokenSource.Token))
                        return;

                    // The base class will attempt to connect to the provided data store
                    await OnConnectToDataSourceAsync(_tokenSource.Token);
                }
                catch (DataManagerException ex)
                {
                    // A not-connected inner error is only logged as a warning, and the plugin
                    // stays uninitialized until the base raises Initialized later.
                    if (ex.InnerException != null && ex.InnerException is DtpNotConnectedException exception)
                    {
                        _log.Warning(exception.Message);
                    }
                    else
                    {
                        _log.Error($"{nameof(OnConnectToDataSourceAsync)}: Failed to connect to data source");
                        throw;
                    }
                }
            });
        }

        #region Base Class Methods

        // This event fires when the system is ready for the plugin to perform initialization
        private void OnBaseInitialized(InitializationState state)
        {
            if (state != InitializationState.Initialized)
                return;

            // Only the Initialized state gets this far, so this always sets the flag to true.
            _baseInitialized = state == InitializationState.Initialized;

            try
            {
                // Tables must exist before the known apps and profiles are added. Each step blocks
                // this event handler thread until it finishes.
                CreateAnalyticsTablesAsync(_tokenSource.Token).Wait(_tokenSource.Token);
                AddKnownAppsAsync(_knownApplications, _tokenSource.Token).Wait(_tokenSource.Token);
                AddConfigurationProfilesAsync(_knownConfigurationProfiles, _tokenSource.Token).Wait(_tokenSource.Token);

                if (_dataStore is IFrameworkPluginConditionNotification extender)
                {
                    // The current data-store condition is processed once before subscribing, so
                    // the state is known even if no change event arrives.
                    DataStorePluginConditionChangeHandlerAsync().GetAwaiter().GetResult();
                    extender.PluginConditionChangeHandler += OnDataManagerPluginConditionChange;
                }

                // On any exception above, _initialized stays false and the initialization signal
                // is never raised.
                _initialized = true;

                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }
            }
            catch (Exception exception)
            {
                _log.Error($"An exception occurred while initializing {nameof(AnalyticsDataManager)}").Debug(exception);
            }
        }

        #endregion

        #region IAnalysisDataManagement members

        /// <summary>
        /// Retrieves saved analysis data, including row IDs, from the database store.
        /// </summary>
        /// <param name="datatypeId">The datatype or null to get all.</param>
        /// <param name="itemId">The itemId or null to get all.</param>
        /// <param name="from">The inclusive start of the requested time range.</param>
        /// <param name="to">The inclusive end of the requested time range.</param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>A collection of analysis data interface objects with row IDs</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpNotConnectedException">If the data manager is not connected.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async IAsyncEnumerable<(long rowId, IAnalysisDatatypeItem item)>
            RetrieveSavedAnalysisDataWithIdsAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from,
                DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // Cancellation comes from both the caller's token and the plugin's own token, so
            // shutting down the plugin also stops running enumerations.
            using var cts = LinkToken(cancellationToken);
            var ct = cts.Token;

            // Every public data call waits here until all initialization conditions set in the
            // constructor are met.
            await _notificationSupport.WaitForStartAsync(ct);

            _log.Trace($"{nameof(RetrieveSavedAnalysisDataWithIdsAsync)}: retrieving all saved {datatypeId} Analysis datatype items for " +
                       $"{itemId} between {from} and {to} including row IDs");

            // Only the time range goes to the store. Datatype and item filtering happen in memory
            // below, so every record in the range is read first.
            var records = await AnyIfNotEmpty(Filter(from, to));

            // Filtering by the datatype name and itemId after the query because the actual datatype or itemId field
            // in the database cannot be searched on when the data is serialized.
            if (records != null)
            {
                // A null datatypeId or itemId matches every datatype or item, as
                // LoadDailyAnalysisDataAsync asks for all items with a null itemId.
                records = from r in records
                    where
                        (datatypeId == null || r.analysisItem.SharedItemContract.DatatypeId == datatypeId) &&
                        (itemId == null || r.analysisItem.SharedItemContract.ItemId == itemId)
                    select r;
            }

            await foreach (var item in TransformRecordsAsync(records)) { yield return item; }
        }

        /// <summary>
        /// Retrieves analysis data, without client App Ids or row Ids, from the analytics database.
        /// Returns <paramref name="datatypeId"/> items for all Item IDs requested.
        /// </summary>
        /// <param name="datatypeId">The datatype or null to get all.</param>
        /// <param name="fromTime">The inclusive start of the requested time range.</param>
        /// <param name="toTime">The inclusive end of the requested time range.</param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>An async enumeration of analysis data interface objects</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpNotConnectedException">If the data manager is not connected.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async IAsyncEnumerable<IAnalysisDatatypeItem> LoadDailyAnalysisDataAsync(DatatypeId datatypeId, DateTimeOffset fromTime, DateTimeOffset toTime,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // This will in effect return the IEnumerable<IDatatypeItem> per day
            var day = fromTime.UtcDateTime.Date;
            var toDate = toTime.UtcDateTime.Date;

            // A do-while always queries at least one day, even when the end falls before the
            // start.
            do
            {
                var dayStart = new DateTimeOffset(day, TimeSpan.Zero);
                // Each day is queried from midnight UTC to the last instant before the next
                // midnight, so a row stamped at midnight falls in one day only. For example, from
                // 2:00 on day one to 5:00 on day three gives three calls: day one, day two and day
                // three, each 00:00–23:59:59.9999999.
                var collectionResult = await RetrieveSavedAnalysisDataForClientAsync(null, datatypeId, null, dayStart, dayStart.AddDays(1).AddTicks(-1),
                    cancellationToken).ToListAsync();

                // A day with no rows is skipped; the later days in the range are still read.
                if (collectionResult.Count == 0)
                {
                    day = day.AddDays(1);
                    continue;
                }

                foreach (var item in collectionResult)
                {
                    yield return item;
                }

                day = day.AddDays(1);
            } while (day <= toDate);
        }

        #endregion

        #region SaveAnalysisDatatypeAsync Methods

        /// <summary>
        /// Saves the analysis datatype with the associated collection of client App Ids to the analytics database.
        /// </summary>
        /// <param name="datatypeId">The datatype.</param>
        /// <param name="itemAndAppIdCollection">The collection of shared item contracts and client App Ids</param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>A task object in case the function needs to be awaited</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpStorageException">If an error occurred during saving.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async Task SaveAnalysisDatatypeAsync(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> itemAndAppIdCollection,
            CancellationToken cancellationToken)
        {
            // An empty collection returns before waiting for startup and before any signal that
            // data was added.
            if (!itemAndAppIdCollection.Any())
            {
                _log.Error($"{nameof(SaveAnalysisDatatypeAsync)} - empty item collection");
                return;
            }

            using var cts = LinkToken(cancellationToken);
            var ct = cts.Token;

            await _notificationSupport.WaitForStartAsync(ct);

            // Duplicate items are saved once. The count compared below is therefore the distinct
            // count, not the input count.
            var items = itemAndAppIdCollection.Select(x => x.Item).Distinct().ToList();

            _log.Trace($"{nameof(SaveAnalysisDatatypeAsync)}: saving {items.Count} {datatypeId} Analysis datatype item(s)");

            var paramDatatypeId = DbParameterDescriptor.Create(nameof(DatatypeId), datatypeId);

            var requests = items.Select(analysisDatatypeItem => CreateAnalysisRecord(analysisDatatypeItem,
                [
                    DbParameterDescriptor.Create(nameof(AnalysisDatatypeItem.Timestamp),
                        (analysisDatatypeItem as AnalysisDatatypeItem)?.Timestamp ?? DateTimeOffset.UtcNow),
                    DbParameterDescriptor.Create(CommonResults.CurrentFieldName, CommonResults.SetCurrent(analysisDatatypeItem)),
                    paramDatatypeId
                ]));

            IEnumerable<long>? rowIds = Enumerable.Empty<long>();

            try
            {
                rowIds = await _dataStore.CreateMultipleRecordsByReferenceAsync(AnalysisResults(), requests, ct);
            }
            catch (Exception ex)
            {
                _log.Error($"{nameof(SaveAnalysisDatatypeAsync)}: failed to create records for analysis datatype {datatypeId}")
                    .Debug(ex);
                throw new DtpException(ex);
            }

            // When the store returns fewer row IDs than items, no requesting-app rows are written.
            if (rowIds!.Count() != items.Count)
            {
                _log.Warning($"{nameof(SaveAnalysisDatatypeAsync)}: only added {rowIds!.Count()}/{items.Count} to the database!");
            }
            else
            {
                _log.Trace($"{nameof(SaveAnalysisDatatypeAsync)}: added {rowIds!.Count()} analysis-result record(s) to the database!");

                // Zip pairs each new row ID with the input entry at the same position, but the row
                // IDs belong to the distinct item list. When duplicates were removed, or entries
                // sharing an item are not adjacent, app IDs can be linked to the wrong row. With
                // no duplicates the counts match and the order lines up.
                requests = rowIds.Zip(itemAndAppIdCollection).SelectMany(t => t.Second.ClientAppIds.Select(x =>
                    DbRequestCreateRecord.Create(
                        DbParameterDescriptor.Create(nameof(ClientAppId), x),
                        DbParameterDescriptor.Create("AnalysisResultsRowId", t.First, DbType.Int64))));

                try
                {
                    await _dataStore.CreateMultipleRecordsByReferenceAsync(AnalysisRequestingAppIds(), requests, ct);
                }
                catch (Exception ex)
                {
                    _log.Error($"{nameof(SaveAnalysisDatatypeAsync)}: failed to store client App Id and row Id!").Debug(ex);
                    throw new DtpException(ex);
                }
            }

            // The added-data handler runs as fire-and-forget even after a partial save.
            // Its exceptions are not observed here.
            _ = Task.Run(() => OnAnalysisDataAdded(datatypeId, itemAndAppIdCollection, ct), ct);
        }

        /// <summary>
        /// Records each client app of the items against the stored analysis rows of the item (same
        /// analysis id and item id), as <see cref="SaveAnalysisDatatypeAsync"/> does for new rows.
        /// </summary>
        /// <param name="items">The analysis items and the client apps that asked for them.</param>
        /// <param name="ct">The cancellation token.</param>
        public async Task UpdateAnalysisWithClientAppIdAsync(IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> items, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            foreach (var item in items)
            {
                using var data = await _dataStore.ReadRecordByReferenceAsync(AnalysisResults(),
                [
                    (await CreateParameterAsync(nameof(AnalysisDatatypeItem.AnalysisId), item.Item.AnalysisId, ct).ConfigureAwait(false), "="),
                    (await CreateParameterAsync(nameof(AnalysisDatatypeItem.ItemId), item.Item.ItemId, ct).ConfigureAwait(false), "=")
                ], "AND", ct).ConfigureAwait(false);
                var rowIds = data?.Tables.Count > 0 ? data.Tables[0].AsEnumerable().Select(r => r.Field<long>("Id")).ToList() : [];
                var requests = rowIds.SelectMany(rowId => item.ClientAppIds.Select(appId =>
                    DbRequestCreateRecord.Create(
                        DbParameterDescriptor.Create(nameof(ClientAppId), appId),
                        DbParameterDescriptor.Create("AnalysisResultsRowId", rowId, DbType.Int64))));
                await _dataStore.CreateMultipleRecordsByReferenceAsync(AnalysisRequestingAppIds(), requests, ct).ConfigureAwait(false);
            }
        }

        #endregion

        #region RetrieveSavedAnalysisDataForClientAsync Methods

        /// <summary>
        /// Retrieves all saved analysis data from the database store for the specified client app ID.
        /// </summary>
        /// <param name="clientAppId">The client app ID or null to get all.</param>
        /// <param name="datatypeId">The datatype or null to get all.</param>
        /// <param name="itemId">The itemId or null to get all.</param>
        /// <param name="fromTime">The inclusive start of the requested time range.</param>
        /// <param name="toTime">The inclusive end of the requested time range.</param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>An async enumeration of analysis data interface objects</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpNotConnectedException">If the data manager is not connected.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async IAsyncEnumerable<IAnalysisDatatypeItem>
            RetrieveSavedAnalysisDataForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime,
                DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // The app-ID rows are read once, before the loop. An analysis item is returned only
            // when one of the client's rows names its row ID; a null client gets every item.
            var feedData = FilterByAppId(clientAppId, fromTime, toTime);

            await foreach (var (rowId, analysisDatatypeItem) in RetrieveSavedAnalysisDataWithIdsAsync(datatypeId, itemId, fromTime, toTime,
                cancellationToken))
            {
                if (clientAppId is null || feedData.Any(clientId => clientId.ResultsRowId == rowId))
                {
                    yield return analysisDatatypeItem;
                }
            }
        }

        #endregion RetrieveSavedAnalysisDataForClientAsync methods

        #region RetrieveAnalysisDataIdsAsync methods

        // Left out: clashes with RetrieveAnalysisDataIdsAsync in AnalyticsDataManager.SubscriptionsAndIds.cs, whose copy reads the rows of the items by the columns that the save writes.
#if CLASHING_COPY
        /// <summary>
        /// Retrieves analysis data row IDs that match the specified collection of items, if all data is present.
        /// </summary>
        /// <param name="datatypeId">The datatype for this collection.</param>
        /// <param name="items">The collection of items to match.</param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>A collection of row Ids</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpNotConnectedException">If the data manager is not connected.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async IAsyncEnumerable<long> RetrieveAnalysisDataIdsAsync(DatatypeId datatypeId, IEnumerable<IAnalysisDatatypeItem>? items,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            using var cts = LinkToken(cancellationToken);
            var ct = cts.Token;

            await _notificationSupport.WaitForStartAsync(ct);

            _log.Trace(
                $"{nameof(RetrieveAnalysisDataIdsAsync)}: retrieving saved row Ids for {Plural(items)} item(s) of " +
                $"{datatypeId} analysis datatype");

            var timestamp = DateTimeOffset.UtcNow;
            // Days are walked from today's UTC date. The loop body runs for today only, since the
            // next midnight is later than the captured now.
            var day = DateTime.UtcNow.Date;

            // If a null collection is requested, assume that only the specific datatype is required.
            var getAll = items == null;
            // When items is null, every current row for today is returned and the matching checks
            // are skipped.
            var itemCollection = getAll ? Enumerable.Empty<IAnalysisDatatypeItem>() : items!.ToList();
            var paramCurrent = DbParameterDescriptor.Create(SharedResults.CurrentFieldName, true);
            IEnumerable<AnalysisDatatypeItemContract>? collection;

            while (day <= timestamp)
            {
                ct.ThrowIfCancellationRequested();

                collection = await AnyIfNotEmpty(from r in Filter(paramCurrent, day, day)
                    select r.analysisItem.SharedItemContract);

                if (collection != null)
                {
                    foreach (var (item, index) in collection.WithIndex())
                    {
                        ct.ThrowIfCancellationRequested();

                        // If looking for all items then skip all the checks
                        if (!getAll)
                        {
                            var find = index;
                            // Each further match of this item in the day's rows removes the wanted
                            // items it matches. Once nothing is left to match, this item's row ID
                            // is the last one returned.
                            while ((find = collection.FindNext(find, item)) >= 0)
                            {
                                itemCollection = itemCollection.Where(x => item.SharedItemContract.MatchTo(x)==false);

                                // The order of the returned datatypes does not matter and we created a new list, so we're OK.
                                if (itemCollection.Count() == 0)
                                    break;

                                find++;
                                // Reassigning collection while it is being enumerated does not
                                // change the running foreach. It only affects later FindNext
                                // calls.
                                collection = collection.Skip(index + 1);
                            }

                            if (itemCollection.Count() != 0)
                                collection = collection.ToList().Skip(index + 1).ToList();
                        }

                        using var analysisResultsParams = new Parameters(
                                [("DatatypeId", datatypeId), ("ItemId", item.SharedItemContract.ItemId), 
                                ("Timestamp", item.SharedItemContract.Timestamp),("Current", item.SharedItemContract.IsCurrentData),
                                ("TableName", $"{AnalysisResults()}")]);

                        var records = await _dataStore.RetrieveMultipleRecordsByReferenceWhereAsync(AnalysisResults(),
                            analysisResultsParams.CloneCollection(), ct);
                        
                        if (records!=null)
                        {
                            // Only the first matching record's row ID is returned per item, even
                            // when several rows match.
                            long recordId = CommonResults.ExtractRowId(records.FirstOrDefault());
                            yield return recordId;
                        }

                        if (!getAll && itemCollection.Count() == 0)
                            yield break;
                    }
                }

                if (getAll)
                    break;
                else
                    day = day.AddDays(1).Date;
            }
        }
#endif

        #endregion

        #region SaveAlertDatatypeAsync Methods

        /// <summary>
        /// Saves the alert datatype to the database.
        /// </summary>
        /// <param name="datatypeId">The datatype.</param>
        /// <param name="items">
        /// The <see cref="AlertDatatypeItem"/> item collection with
        /// optional <see cref="ItemAndAppIds{TItem}"/> client App Id collection
        /// </param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>A task object in case the function needs to be awaited</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpStorageException">If an error occurred during saving.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async Task SaveAlertDatatypeAsync(DatatypeId datatypeId,
            IEnumerable<(ItemAndAppIds<IAlertDatatypeItem> item, IAlertParameters parameters)> items, CancellationToken cancellationToken)
        {
            using var cts = LinkToken(cancellationToken);
            var ct = cts.Token;

            await _notificationSupport.WaitForStartAsync(ct);

            // Alert items are saved before the requesting app IDs, which need the alert rows to
            // exist. Distinct here covers (item, parameters) pairs, while the app IDs below are
            // stored for every input entry.
            await SaveAlertDatatypeInternalAsync(datatypeId, items.Select(x => (x.item.Item, x.parameters)).Distinct(), ct);
            await SaveRequestingAlertAppIdsAsync(items.Select(x => (x.item, x.parameters)), ct);
        }

        #endregion SaveAlertDatatypeAsync methods

        /// <summary>
        /// Associates a row id in another datatype table with an alert ID.
        /// </summary>
        /// <param name="alertId">The alert ID to create an association for.</param>
        /// <param name="rowIds">A tuple of the type of datatype item and the table row id to create an association for.</param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>The number of rows affected by the request.</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpStorageException">If an error occurred during saving.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async Task<int> AddCollectionAndAnalysisAlertIdsAsync(AlertId alertId,
            IEnumerable<(string type, long rowId)> rowIds, CancellationToken cancellationToken)
        {
            using var cts = LinkToken(cancellationToken);
            var ct = cts.Token;

            await _notificationSupport.WaitForStartAsync(ct);

            int rowsAffected = 0;

            var paramAlertId = await CreateParameterAsync(nameof(AlertId), alertId, ct);
            // One array is reused for every row. Slot 0 keeps the shared alert-ID parameter, and
            // slots 1 and 2 are replaced on each pass.
            var parameters = new IDbDataParameter[3];

            foreach (var (datatypeItemName, rowId) in rowIds)
            {
                ct.ThrowIfCancellationRequested();

                // Only the two datatype item interface names are accepted. Any other name throws
                // before any later rows are written, but rows already written stay.
                var table = datatypeItemName switch
                {
                    nameof(ICollectionDatatypeItem) => "InstrumentationResults",
                    nameof(IAnalysisDatatypeItem) => nameof(AnalysisResults),
                    _ => throw new ArgumentException($"{datatypeItemName} is not a valid Datatype Item interface name")
                };

                parameters[0] = paramAlertId;
                parameters[1] = await CreateParameterAsync(nameof(CommonResults.TableName), table, ct);
                parameters[2] = await CreateParameterAsync(nameof(CommonResults.ResultsRowId), rowId, DbType.Int64, ct);

                try
                {
                    rowsAffected += await _dataStore.CreateRecordByReferenceAsync(AlertIdsReference(), parameters, ct);
                }
                catch (Exception ex)
                {
                    _log.Error($"Failed to create a record for row id {rowId} in {AlertIdsReference()}").Debug(ex);
                    // A failed insert stops the loop and wraps the error. The rows written before
                    // it remain and are not counted back to the caller.
                    throw new DtpException(ex);
                }
            }

            return rowsAffected;
        }

        #region SaveCustomAlertRequestAsync methods

        /// <summary>
        /// Saves a custom alert request.
        /// </summary>
        /// <param name="request">The <see cref="CustomAlertRequestData"/> to save.</param>
        /// <param name="cancellationToken">A token signaling that the request should be cancelled.</param>
        /// <returns>A task object in case the function needs to be awaited</returns>
        /// <exception cref="DataManagerException">If an error occurred during data retrieval.</exception>
        /// <exception cref="DtpStorageException">If an error occurred during saving.</exception>
        /// <exception cref="ArgumentException">If a parameter had an invalid value.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled while the contract is executing.</exception>
        public async Task SaveCustomAlertRequestAsync(CustomAlertRequestData request, CancellationToken cancellationToken)
        {
            using var cts = LinkToken(cancellationToken);
            var ct = cts.Token;

            await _notificationSupport.WaitForStartAsync(ct);

            _log.Trace($"{nameof(SaveCustomAlertRequestAsync)}: Saving custom alert request {request.RequestId} from client {request.ClientAppId}...");
            // The whole request is serialized at trace level, which runs even when the trace
            // output is discarded.
            _log.Trace($"{nameof(SaveCustomAlertRequestAsync)}: Request received: " + JsonConvert.SerializeObject(request, Formatting.Indented));

            await CreateCustomAlertRequestAsync(request, ct);
        }

        #endregion SaveCustomAlertRequestAsync methods
    }
}
