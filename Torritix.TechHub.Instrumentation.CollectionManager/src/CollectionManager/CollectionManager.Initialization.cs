using System.Linq;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using JetBrains.Annotations;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

/// <summary>
/// Schedules and sends collection requests to collectors via the agent dispatcher.
/// </summary>
public sealed partial class CollectionManager :
    BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>,
    ICollectionManager,
    IDatatypeRestrictions,
    // We have this for the potential overload from the interface.
    // ReSharper disable once RedundantExtendsListEntry
    IMetadataAggregator<ICollectionDatatypeMetadata>,
    IDatatypeStateManagement,
    IAdHocCollectionManager,
    IStartedPluginsHolder<ICollector>,
    IInitializationNotificationSupport
{
    #region Private Members

    /// <summary>
    ///     Internal structure for bundling the arguments to <see cref="ICollectionManager.RequestCollectionAsync" />.
    /// </summary>
    /// <param name="ClientAppId">Application that made the request.</param>
    /// <param name="DatatypeId">Datatype being requested.</param>
    /// <param name="itemId">Item being requested.</param>
    [PublicAPI]
    private record CollectionRequestArguments(ClientAppId ClientAppId, DatatypeId DatatypeId, ItemId itemId);

    /// <summary>
    ///     Internal structure containing information about datatypes.
    /// </summary>
    /// <param name="State">State of the datatype (may be a state from profiles or recorded state).</param>
    /// <param name="AppId">Application ID that the data type belongs to (may be from profiles or recorded state).</param>
    /// <param name="Metadata">Metadata about the datatype.</param>
    [PublicAPI]
    private record StateAndInfo(DatatypeState State, ClientAppId AppId, ICollectionDatatypeMetadata Metadata);

    #endregion

    /// <summary>
    ///     Initializes <see cref="_datatypeCollectionRestrictions" />.
    /// </summary>
    private async Task InitializeDatatypeCollectionRestrictionsAsync()
    {
        using var _ = DebugEx.TraceEntryAndExit();

        _datatypeCollectionRestrictions =
            await DatatypeCollectionRestrictions.CreateAsync(_cps, _instrumentationDm, _log, _tokenSource.Token)
                .ConfigureAwait(false);
    }


    /// <summary>
    ///     Initiatliazation of the scheduler.
    ///     This is the scheduler defined in the Observer library, which can vary based on the server and client builds.
    /// </summary>
    private async Task InitializeSchedulerAsync()
    {
        // Initialize the datatype states. This will also include initial restrictions.
        await LoadDatatypeStatesAsync(_tokenSource.Token).ConfigureAwait(false);

        // Add a call back to set a datatype state to 'idle' if all requests have expired.
        _scheduler.AllDatatypeRequestsExpired += async datatypeId =>
        {
            // Admin role is used so the reset to Idle is not refused by role checks when no user
            // is behind the expiry.
            await SetDatatypeStateInternalAsync(datatypeId, DatatypeState.Idle, UserRole.Admin,
                _tokenSource.Token);
        };

        // Set only after states are loaded and the expiry handler is attached, so anything
        // checking this flag sees a scheduler that can already reset expired datatypes.
        _schedulerInitialized = true;
    }

    /// <summary>
    ///     Loads/applies configuration profiles, loads collection requests and starts the scheduler.
    /// </summary>
    /// <returns>Task.</returns>
    /// <remarks>
    ///     The order of operations is important.
    ///     First, we need to load any data type locking from the configuration profiles.
    ///     Then, we load any outstanding collection requests from the database.
    ///     Last, we start the scheduler to perform collections.
    /// </remarks>
    private async Task StartSchedulerAsync()
    {
        // Profiles must be applied before requests load so that locked datatypes are in place
        // before any stored request can act on them; starting the scheduler last ensures it sees
        // both.
        await ApplyConfigurationProfiles(_tokenSource.Token).ConfigureAwait(false);

        await LoadCollectionRequestsAsync(_tokenSource.Token).ConfigureAwait(false);

        _log.Info("Starting scheduler...");
        // Started only after profiles and stored requests are in place, so the first scheduling
        // pass runs against the final datatype states.
        _scheduler.Start();
    }

    /// <summary>
    ///     Replays the datatype value changed events that arrived early and clears them.
    /// </summary>
    private void HandleEarlyEvents()
    {
        // The same lock guards adding and replaying early events, so an event arriving during
        // replay cannot be lost between the loop and the Clear.
        lock (_earlyDatatypeValueChangedEvents)
        {
            foreach (var (sender, args) in _earlyDatatypeValueChangedEvents.Value)
            {
                OnDatatypeValueChanged(sender, args);
            }

            // Cleared after replay so each early event is handled exactly once even if this method
            // is called again.
            _earlyDatatypeValueChangedEvents.Value.Clear();
        }
    }

    /// <summary>
    ///     Temporary hack to run the scheduler instead of internal thread.
    /// </summary>
    private sealed partial class Scheduler : DebugExProperty, IScheduler, IDisposable
    {
        #region Private Members

        /// <summary>
        ///     Instance of the class to log events.
        /// </summary>
        private readonly IDtpLog _log;

        /// <summary>
        ///     Token source used to cancel the notification processing thread.
        /// </summary>
        private CancellationTokenSource? _tokenSource;

        /// <summary>
        ///     Task that evaluates for idle, collect next customer collection.
        /// </summary>
        private Task? _scheduleEvaluator;

        /// <summary>
        ///     Event that can be used to interrupt idle/collection wait.
        /// </summary>
        private AutoResetEvent? _cancellationEvent;

        /// <summary>
        ///     Action called to refresh the datatype instance cache for a datatype.
        /// </summary>
        private readonly Action<DatatypeId, List<(long, ICollectionDatatypeItem)>> _updateDatatypeCache;

        /// <summary>
        ///     Indicator of whether we've been disposed.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Public Members

        /// <summary>
        ///     Event that is raised at the end of the watch loop, after collections has been scheduled.
        /// </summary>
        public event EventHandler<WatchLoopCompletedEventArgs>? WatchLoopCompleted;

        /// <summary>
        ///     Called when all requests for a datatype have been expired or removed.
        /// </summary>
        public event DatatypeRequestsExpiredCallback? AllDatatypeRequestsExpired;

        #endregion
    }

    /// <summary>
    ///     Current restriction notification. Will report any <see cref="DatatypeState" /> conditions that restrict any
    ///     collections.
    /// </summary>
    /// <param name="ct">Cancellation token to end the operation.</param>
    /// <returns>>Current state due to restrictions.</returns>
    /// <exception cref="OperationCanceledException">Operation has been cancelled.</exception>
    public async Task<DatatypeRestrictions> GetCurrentDatatypeRestrictionsAsync(CancellationToken ct)
    {
        // Blocks until initialization has finished, so the restriction object is populated before
        // its lists are read; throws if ct is cancelled first.
        await _notificationSupport.WaitForStartAsync(ct);

        return
            new DatatypeRestrictions(_datatypeCollectionRestrictions.ThrottledDatatypes,
                _datatypeCollectionRestrictions.BlockedDatatypes);
    }

    #region Overrides of BaseMetadataAggregator<ICollectionDatatypeMetadata>

    /// <summary>
    ///     Overrides the base aggregators list of <see cref="ICollector" /> instances.
    /// </summary>
    IEnumerable<ICollector> IStartedPluginsHolder<ICollector>.StartedPlugins => base.StartedPlugins;

    #endregion

    #region IInitializationNotificationSupport

    private void OnInitializationStateChanged(object? s, InitializationStateEventArgs e)
    {
        // Forwards the new initialization state to the base class, which handles the notification.
        OnBaseInitialized(e.CurrentState);
    }

    #endregion

    #region DebugEx.DebugExProperty Members

    /// <summary>
    ///     Determine what is "currently active"
    /// </summary>
    /// <param name="appId">Application ID being reported.</param>
    /// <returns>false for any value except 'defaultAppId'.</returns>
    private bool IsCurrentApp(ClientAppId appId)
    {
        // Only the default application counts as current; legacy profile app IDs always report
        // false.
        return appId == _defaultAppId;
    }

    #endregion

    #region Configuration Profiles

    /// <summary>
    ///     Gathers the datatype states defined by the default configuration profile.
    /// </summary>
    /// <param name="ct">Cancellation token to end the operation.</param>
    /// <returns>Map of datatype to its state information; empty if gathering failed.</returns>
    private async Task<Dictionary<DatatypeId, StateAndInfo>> GatherDatatypeStateInformation(CancellationToken ct)
    {
        try
        {
            var datatypeToStateCollection = new Dictionary<DatatypeId, StateAndInfo>();
            var defaultProfile = new DefaultConfigurationProfile(_log);

            // The Passed token is the manager's own token source, not the ct parameter, so
            // cancelling ct does not stop this enumeration.
            await defaultProfile.EnumerateDatatypesStateAsync(AvailableDatatypeMetadata, "Instrumentation",
                async (metadata, state, _) =>
                {
                    // Indexer assignment means a datatype reported more than once keeps the last
                    // state seen instead of throwing on the duplicate key.
                    datatypeToStateCollection[metadata.DatatypeId] =
                        new StateAndInfo(state, _defaultAppId, (ICollectionDatatypeMetadata)metadata);
                    // The callback must return a task; nothing here is awaited asynchronously, so
                    // completion is immediate.
                    await Task.CompletedTask;
                }, _tokenSource.Token).ConfigureAwait(false);

            return datatypeToStateCollection;
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Gathering information from the {DefaultConfigurationProfile.Text}");
            return new Dictionary<DatatypeId, StateAndInfo>();
        }
    }

    /// <summary>
    ///     Adds the datatypes of the active legacy profiles to the state collection.
    /// </summary>
    /// <param name="datatypeToStateCollection">Map of datatype to its state information.</param>
    /// <param name="ct">Cancellation token to end the operation.</param>
    private async Task ProcessLegacyProfilesAsync(Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection,
        CancellationToken ct)
    {
        // Any failure loading the profiles is logged and swallowed, leaving the collection with
        // whatever the default profile produced.
        try
        {
            ValidateDataManagerDependency();

            var profiles = await _instrumentationDm.LoadConfigurationProfilesAsync(ct).ConfigureAwait(false);

            // Only profiles in the Active state contribute datatypes; profiles in any other state
            // are skipped entirely.
            foreach (var profile in profiles.Where(p => p.State == ProfileState.Active))
            {
                // A failure in one profile is logged and the loop moves on, so the remaining
                // active profiles are still applied.
                try
                {
                    // The profile identifier doubles as the owning application ID, so each legacy
                    // profile's datatypes are attributed to that profile rather than to the
                    // default application.
                    var profileAppId = new ClientAppId(profile.ProfileId.ToString());

                    // Datatypes already profiled by the default profile keep their state.
                    var datatypeIds = profile.DatatypeIds.Where(id =>
                        !datatypeToStateCollection.TryGetValue(id, out var stateAndInfo) ||
                        stateAndInfo.State != DatatypeState.Profiling);

                    foreach (var datatypeId in datatypeIds)
                    {
                        var metadata = AvailableDatatypeMetadata.FirstOrDefault(m => m.DatatypeId == datatypeId);
                        // A legacy profile overrides any non-Profiling entry, including one from
                        // the default profile, and a later active profile overwrites an earlier
                        // one for the same datatype. Metadata may be null here when the datatype
                        // is not among the available metadata.
                        datatypeToStateCollection[datatypeId] =
                            new StateAndInfo(DatatypeState.Background, profileAppId, metadata);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex, $"Processing the {profile.ProfileId} Legacy Profile");
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Processing the Legacy Profiles");
        }
    }

    private async Task ProcessDatatypeState(DatatypeId datatypeId, DatatypeState state, ClientAppId appId,
        ICollectionDatatypeMetadata metadata, CancellationToken ct)
    {
        // Triggers other than Passive, Manual and Ephemeral fall through the switch and do
        // nothing.
        switch (metadata.Trigger)
        {
            // If passive, apply the requested datatype state
            case CollectionTrigger.Passive:
            // If the trigger is manual, set the persisted datatype state.
            case CollectionTrigger.Manual:
                // This will cause the datatype state to be persisted and set into the collectors.
                await SetDatatypeStateInternalAsync(metadata.DatatypeId, state,
                    UserRole.Admin, ct);
                break;
            // If the trigger is Ephemeral, the state was set by an ad hoc collection for a specific item.
            // The state here is irrelevant.
            case CollectionTrigger.Ephemeral:
                // ItemId.All with the metadata's default interval asks for continuous collection
                // of every item of the datatype.
                var persistedCollectionRequestData = new CollectionRequestData(appId, datatypeId,
                    ItemId.All, metadata.DefaultCollectionInterval);

                // Don't store these requests in the database.  If keep alive is set to zero, this is
                // a 'state-based' request to have continuous collections and as a 1 shot, should
                // not be stored as having been left in the "Profiling" state would cause profiling
                // to continue forever.
                await RegisterCollectionRequestInternalAsync(persistedCollectionRequestData,
                    DatabaseBehavior.DoNotStore, ct);

                break;
        }
    }

    #endregion

    #region Plugins

    /// <summary>
    ///     Retrieves a full list of currently started collector plugins.
    /// </summary>
    /// <param name="newlyStarted">List of newly started plugins.</param>
    /// <returns>List of collector plugins.</returns>
    internal static List<ICollector> GetCurrentStartedCollectors(IEnumerable<IFrameworkPlugin> newlyStarted)
    {
        var pluginManager = AgentInstance.Current.PluginManager;

        var pluginsRunning =
            pluginManager.FindPluginsByType(typeof(ICollector)).OfType<IFrameworkPlugin>();

        // Exclude IUserProcessProxy's because they report registered.
        var filteredPlugins =
            pluginsRunning.Where(p => p is not IUserProcessProxy);

        // Newly started plugins come first, so when duplicates are removed by plugin ID the newly
        // started instance is the one kept.
        return [.. GetAllStartedAgentPlugins(newlyStarted.Concat(filteredPlugins).Cast<IAgentPlugin>()).Cast<ICollector>()];
    }

    /// <summary>
    ///     Combines the newly and already started plugins and also removes any duplicates.
    /// </summary>
    /// <param name="allPlugins">All the currently (known) started plugins.</param>
    /// <returns>Distinct collection of plugins</returns>
    internal static IEnumerable<IAgentPlugin> GetAllStartedAgentPlugins(IEnumerable<IAgentPlugin> allPlugins)
    {
        // Equality is by plugin ID, not by reference, so two instances sharing an ID count as one.
        return allPlugins.Distinct(new PluginIdComparer());
    }

    #endregion
}
