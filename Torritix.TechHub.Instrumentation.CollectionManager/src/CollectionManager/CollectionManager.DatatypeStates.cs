using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

/// <summary>
/// Plugin responsible for managing and orchestrating collections for all Torritix Instrumentation plugins
/// </summary>
public sealed partial class CollectionManager : BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>,
    ICollectionManager
{
    /// <summary>
    /// Internal handler for the setting datatype state with a spin lock.
    /// </summary>
    /// <param name="datatypeId">Datatype Identifier of the Datatype to setState</param>
    /// <param name="state">Enabled or Disabled State</param>
    /// <param name="role">The role of the caller.</param>
    /// <param name="cancellationToken">A cancellation token for cancelling async operation.</param>
    private async Task LockFreeSetDatatypeStateInternalAsync(DatatypeId datatypeId, DatatypeState state, UserRole role,
        CancellationToken cancellationToken)
    {
        // Guards the setter until the scheduler exists, since every path below reads or writes
        // state through _scheduler.
        if (_schedulerInitialized == false)
        {
            // this could happen if a call to a sub-agent occurs early in the main agent initialization before
            // the local scheduler has been initialized
            throw new DtpException("Cannot call SetDatatypeStateAsync before the scheduler has been started.");
        }

        if (AvailableDatatypeMetadata == null)
        {
            // this can never happen since we start the scheduler after the plugin finishes starting up, which
            // triggers the aggregator to get the initial metadata

            throw new DtpException("Cannot call SetDatatypeStateAsync before the collectors have been started.");
        }

        // Unknown ids fail here before any state is read, so nothing is persisted, submitted or
        // notified for them.
        var metadata = GetMetadata(datatypeId);

        if (metadata == null)
        {
            throw new ArgumentException("No metadata corresponds to id datatypeId", nameof(datatypeId));
        }

        // The state is captured before any change so the block check, the
        // dormant-with-active-requests check and the listener event all compare against the value
        // in force at call time.
        var previousState = _scheduler.GetDatatypeState(datatypeId);
        // Blocking is checked in both directions: a non-admin can neither move a datatype into
        // DormantForBlock nor move one out of it, even to Enabled.
        if (previousState == DatatypeState.DormantForBlock || state == DatatypeState.DormantForBlock)
        {
            // Only admins can block datatypes or unblock them
            if (role != UserRole.Administrator)
            {
                throw new ConfigurationException(
                    $"A caller with role {role} cannot change a datatype from/to {DatatypeState.DormantForBlock}");
            }
        }

        // Admin changes are persisted first; if persistence fails or returns false the call throws
        // before the scheduler or any plugin sees the new state.
        if (role == UserRole.Administrator)
        {
            try
            {
                if ((await _instrumentationDm
                        .UpdateDatatypeStateAsync(datatypeId, state, cancellationToken)) == false)
                {
                    throw new DtpException("The admin state change was not persisted to the DB");
                }
            }
            catch (Exception e)
            {
                _log.Error(e, "Failed to persist admin state change");
                throw;
            }

            // Only admin-triggered datatypes get default requests added or removed here;
            // event-based and other triggers keep their requests unchanged.
            if (metadata.Trigger == CollectionTrigger.Admin)
            {
                await ControlRequestsAsync(metadata, state, cancellationToken);
            }
        }

        try
        {
            // An admin-triggered datatype that is Enabled and still has active requests stays
            // Enabled; the request to go DormantForDisable returns early with no event and no
            // plugin notification, even though an admin change was already persisted above.
            if (metadata.Trigger == CollectionTrigger.Admin &&
                previousState == DatatypeState.Enabled &&
                state == DatatypeState.DormantForDisable &&
                _scheduler.GetActiveCollectionRequestIds(datatypeId).Any())
            {
                _log.Info($"Ignoring request for {metadata.Name} to become dormant as it is currently enabled with active requests");
                return;
            }

            // For event based datatypes, the EBS manager can prevent the state change
            if (metadata.Trigger == CollectionTrigger.EventBased &&
                await _eventBasedDatatypeStateManager.IsDatatypeStateChangeAllowedAsync(datatypeId, state, role, cancellationToken).ConfigureAwait(false) == false)
            {
                _log.Info($"The Event Based Datatype State Manager prevented any change to the {metadata.Name} state ({previousState} to {state})");
                return;
            }

            // Reached only when neither early return applied, so listeners and the plugin are told
            // about a change only after the scheduler has accepted it.
            await _scheduler.SetDatatypeStateAsync(datatypeId, state, cancellationToken);
        }
        catch (Exception e)
        {
            _log.Error("Failed to change the state of datatype").Debug(datatypeId, e);
            throw;
        }

        // Notify listeners of the change
        if (DatatypeStateChanged != null)
        {
            await DatatypeStateChanged.SafeInvokeAsync(this,
                new DatatypeStateChangedEventArgs(metadata.DatatypeId, previousState, state));
        }

        // Throws if no started plugin claims the datatype, so a successful scheduler change can
        // still surface as an ArgumentException to the caller.
        await NotifyPluginOfStateChangeAsync(metadata, state, previousState, cancellationToken);
    }

    /// <summary>
    /// Applies the admin driven changes to the datatypes
    /// </summary>
    /// <param name="metadata">The metadata for the datatypes</param>
    /// <param name="newState">The new state of the datatypes</param>
    /// <param name="cancellationToken">A cancellation token for cancelling async operation.</param>
    private async Task ControlRequestsAsync(ICollectionDatatypeMetadata metadata, DatatypeState newState,
        CancellationToken cancellationToken)
    {
        using var parentScope = DebugEx.TraceEntryAndExit();
        try
        {
            // A missing entry counts as not submitted, so the first Enabled for a datatype always
            // submits a default request.
            var defaultAlreadySubmitted = _defaultsSubmitted.TryGetValue(metadata.DatatypeId,
                                              out var defaultAlreadySub) &&
                                          defaultAlreadySub; // defaults to false if not found

            // The flag keeps repeated Enabled calls from submitting duplicate default requests; it
            // is set only after SubmitAsync succeeds, so a failed submit is retried on the next
            // Enabled.
            if (newState == DatatypeState.Enabled && !defaultAlreadySubmitted)
            {
                // The default request covers every item at the datatype's default interval with no
                // expiry, and is owned by _defaultAppId so it can later be removed on its own.
                var request = new CollectionRequestData(_defaultAppId, metadata.DatatypeId, ItemId.All,
                    metadata.DefaultCollectionInterval, Timeout.InfiniteTimeSpan);
                await _scheduler.SubmitAsync(new CollectionRequest(this, request), cancellationToken);
                _defaultsSubmitted[metadata.DatatypeId] = true;
                _log.Info($"Successfully added default request for {metadata.Name}");
                return;
            }

            // Disabling removes only the default app's request; requests submitted by other apps
            // for the same datatype stay in place.
            if (newState == DatatypeState.DormantForDisable && defaultAlreadySubmitted)
            {
                await _scheduler.RemoveRequestsAsync(_defaultAppId, metadata.DatatypeId, ItemId.All,
                    cancellationToken);
                _defaultsSubmitted[metadata.DatatypeId] = false;
                _log.Info($"Successfully removed default request for {metadata.Name}");
                return;
            }

            // Blocking removes requests from every app, not just the default one, and clears the
            // flag so a later Enabled submits a fresh default.
            if (newState == DatatypeState.DormantForBlock)
            {
                await _scheduler.RemoveRequestsAsync(metadata.DatatypeId, ItemId.All, cancellationToken);
                _defaultsSubmitted[metadata.DatatypeId] = false;
                _log.Info($"Successfully removed all requests for {metadata.Name}");
            }
        }
        catch (Exception e)
        {
            _log.Error("Failed to perform an admin config operation").Debug(e, "Performing an admin config operation");
            throw;
        }
    }

    /// <summary>
    /// Notifies the plugin associated with a datatype that the datatype has changed state or has been
    /// refreshed after a plugin restart.
    /// </summary>
    /// <param name="metadata">The metadata for the changed datatype.</param>
    /// <param name="newState">The state the datatype changed to.</param>
    /// <param name="previousState">The datatype's previous state.</param>
    /// <param name="ct">Cancellation token for async ops</param>
    private async Task NotifyPluginOfStateChangeAsync(ICollectionDatatypeMetadata metadata, DatatypeState newState,
        DatatypeState previousState, CancellationToken ct)
    {
        // The first started plugin whose SupportedDatatypes contains the id is used; if several
        // claim it, only that first one is notified.
        var plugin = StartedPlugins.FirstOrDefault(p => p.SupportedDatatypes.Contains(metadata.DatatypeId));
        if (plugin is null)
        {
            throw new ArgumentException(
                $"Cannot find a plugin supporting a {metadata.Name} ({metadata.DatatypeId})");
        }

        // Both dormant states map to deactivation; None or any other value throws, so callers must
        // never pass None as newState.
        await (newState switch
        {
            DatatypeState.Enabled => plugin.OnActivateAsync(metadata.DatatypeId, ct),
            DatatypeState.DormantForDisable or DatatypeState.DormantForBlock =>
                plugin.OnDeactivateAsync(metadata.DatatypeId, ct),
            var x => throw new ArgumentException($"Unknown datatype state {newState}")
        });
    }

    /// <summary>
    /// Returns the recommended default cache age that should be used for a collection
    /// request when the request does not specify one
    /// </summary>
    /// <param name="datatypeId">The datatype to look up.</param>
    /// <param name="ct">Cancellation token for async ops</param>
    private async Task<TimeSpan> GetDefaultCollectionCacheAgeAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        var metadata = await GetDatatypeMetadataAsync(datatypeId, ct);
        return metadata.DefaultCollectionInterval;
    }

    /// <summary>
    /// Returns the shortest cache age that callers should request to take advantage of the datatype's
    /// fastest collection speed
    /// </summary>
    /// <param name="datatypeId">The datatype to look up.</param>
    /// <param name="ct">Cancellation token for async ops</param>
    /// <exception cref="ArgumentException">Thrown if the datatype id is unknown</exception>
    internal async Task<TimeSpan> GetShortestCollectionIntervalAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        var metadata = await GetDatatypeMetadataAsync(datatypeId, ct);
        return metadata.ShortestCollectionInterval;
    }

    /// <summary>
    /// Returns collection trigger for the datatype
    /// </summary>
    /// <param name="datatypeId">The datatype to look up.</param>
    /// <param name="ct">Cancellation token for async ops</param>
    /// <exception cref="ArgumentException">Thrown if the datatype id is unknown</exception>
    private async Task<CollectionTrigger> GetCollectionTriggerAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        var metadata = await GetDatatypeMetadataAsync(datatypeId, ct);
        return metadata.Trigger;
    }

    /// <summary>
    /// Checks to see if the current collection request is too close to a previous collection request.
    /// </summary>
    /// <param name="clientAppId">ID from which request is pending.</param>
    /// <param name="datatypeId">Datatype for which to search collection requests</param>
    /// <param name="itemId">Item id for which to search collection requests</param>
    /// <param name="ct">Cancellation token for async ops</param>
    /// <returns>true if collection request is too close to previous request</returns>
    private async Task<bool> IsCollectionTooFrequentAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, CancellationToken ct)
    {
        // Time is taken before the await below so the stored timestamp reflects when the request
        // arrived.
        var currentTime = DateTimeOffset.UtcNow;
        var arguments = new CollectionRequestArguments(clientAppId, datatypeId, itemId);
        // Check to see if there is a previous collection request
        if (_collectionDateTimeMap.TryGetValue(arguments, out var prevTime))
        {
            //See if time of new collection request is too close to previous collection 
            var shortestAge = await GetShortestCollectionIntervalAsync(datatypeId, ct);
            // Example: shortest interval 30 s, previous request at 10:00:00, new one at 10:00:20
            // gives 20 s, which is under 30 s and is rejected.
            var timeInterval = currentTime.Subtract(prevTime);
            // A rejected request returns before the map update, so the timestamp of the last
            // accepted request is kept and the caller must wait the full interval from it.
            if (timeInterval < shortestAge)
            {
                string msg = $"Collection is Too Frequent. ShortestInterval Allowed: {shortestAge}. Attempted Interval: {timeInterval}";
                _log.Error(msg).Debug($"{msg} {clientAppId} {datatypeId} {itemId}");
                return true;
            }
        }

        // This replaces the stored value for the provided key if it already exists.(Dictionary has uniqueness of key so whatever we enter will be replaced if key already exists)
        _collectionDateTimeMap[arguments] = currentTime;
        // The first request for a given app, datatype and item is never too frequent, because no
        // previous time exists.
        return false;
    }

    /// <summary>
    /// Loads the datatype states from persistence. This method completely reloads everything by calling the SetDatatypeState on the scheduler.
    /// It honors the policy that is turned on or off for datatype states. 
    /// </summary>
    /// <param name="cancellationToken">Token used for canceling tasks.</param>
    private async Task LoadDatatypeStatesAsync(CancellationToken cancellationToken)
    {
        ValidateDataManagerDependency();
        // An empty metadata list is treated like an uninitialized one, so loading never runs with
        // nothing to load.
        if (AvailableDatatypeMetadata == null || !AvailableDatatypeMetadata.Any())
        {
            throw new PluginNotReadyException("The collectors have not been initialized yet");
        }

        var restrictedDatatypes = _datatypeCollectionRestrictions.GetRestrictedDatatypes();

        foreach (var metadata in AvailableDatatypeMetadata)
        {
            try
            {
                // Get the state from the database.  If a state is not found, save it to the database
                var state = await _instrumentationDm
                    .LoadDatatypeStateAsync(metadata.DatatypeId, cancellationToken);

                // A missing or invalid stored state is written once with the metadata default and
                // that default is used from here on.
                if (!state.IsValid())
                {
                    await _instrumentationDm.SaveIfNotFoundDatatypeStateAsync(
                        metadata.DatatypeId, metadata.Name, metadata.Version, metadata.DefaultState, cancellationToken);

                    state = metadata.DefaultState;
                }

                // Load the scheduler with the state
                try
                {
                    await _scheduler.SetDatatypeStateAsync(metadata.DatatypeId, state, cancellationToken);
                }
                catch (Exception e)
                {
                    _log.Error("Failed to store an initial datatype state").Debug(metadata.DatatypeId, e);

                    // A datatype whose state the scheduler rejects is skipped entirely: no event,
                    // no plugin notification, no default request.
                    continue;
                }

                // The state is read back from the scheduler rather than reusing the loaded value,
                // so what is announced is what the scheduler actually holds.
                var currentState = _scheduler.GetDatatypeState(metadata.DatatypeId);
                _log.Trace(metadata.DatatypeId,
                    $"{nameof(LoadDatatypeStatesAsync)}: added with state {currentState}!");


                // Restricted datatypes keep their loaded state in the scheduler but get neither an
                // event, a plugin notification nor a default request.
                if (restrictedDatatypes.Contains(metadata.DatatypeId))
                {
                    _log.Verbose(metadata.DatatypeId, "Throttled or blocked - a default request will not be submitted");
                    continue;
                }

                // Notify listeners of the change
                if (DatatypeStateChanged != null)
                {
                    // DatatypeState.None as the previous state marks this as an initial load, not
                    // a transition.
                    await DatatypeStateChanged.SafeInvokeAsync(this,
                        new DatatypeStateChangedEventArgs(metadata.DatatypeId, DatatypeState.None, currentState));
                }

                await NotifyPluginOfStateChangeAsync(metadata, currentState, DatatypeState.None, cancellationToken);

                // Then submit a request for the datatype's default data if the datatype is enabled and
                // not blocked/throttled

                if (metadata.Trigger != CollectionTrigger.Admin)
                {
                    // Only admin-triggered datatypes receive a default request at load time,
                    // matching ControlRequestsAsync.
                    continue;
                }

                if (currentState == DatatypeState.Enabled)
                {
                    var request = new CollectionRequestData(_defaultAppId, metadata.DatatypeId, ItemId.All,
                        metadata.DefaultCollectionInterval, Timeout.InfiniteTimeSpan);
                    await _scheduler.SubmitAsync(new CollectionRequest(this, request),
                        cancellationToken);
                    // Recording the submission here stops a later admin Enabled from adding a
                    // second default request.
                    _defaultsSubmitted[metadata.DatatypeId] = true;
                }
            }
            catch (Exception e)
            {
                var message = "Failed to load the datatype state.";
                // One datatype failing is logged and the loop continues, so a single bad entry
                // does not stop the rest from loading.
                _log.Error(metadata.DatatypeId, message).Debug(metadata.DatatypeId, e, message);
            }
        }
    }

    /// <summary>
    /// Reads the configuration profiles and applies them to the datatype states.
    /// </summary>
    /// <param name="ct">Token used for canceling tasks.</param>
    private async Task ApplyConfigurationProfiles(CancellationToken ct)
    {
        try
        {
            // The lock and _profilesApplied together make profiles apply at most once even when
            // called concurrently; a failure before the flag is set lets a later call try again.
            using (await _profilesSync.SpinAsync(TimeSpan.FromMinutes(5), ct))
            {
                if (_profilesApplied)
                {
                    return;
                }

                var datatypeToStateCollection =
                    await BuildConfigurationProfileDatatypeToStateListAsync(ct).ConfigureAwait(false);
        
                // Single-app profile handling runs before the per-datatype loop over the same
                // collection.
                await ApplyProfileToSingleAppAsync(datatypeToStateCollection, ct).ConfigureAwait(false);

                // Now apply the state for each datatype
                foreach (var (datatypeId, (state, clientAppId, metadata)) in datatypeToStateCollection)
                {
                    var prefix = $"{(IsCurrentApp(clientAppId) ? "Default" : clientAppId.ToString())} Configuration Profile:";

                    var name = metadata.Name;

                    try
                    {
                        // Restricted datatypes are never changed by a profile, whatever state it
                        // asks for.
                        if (_datatypeCollectionRestrictions.IsRestricted(datatypeId))
                        {
                            _log.Warning(
                                $"{prefix} the {name} datatype is restricted and cannot be set to {state}");

                            continue;
                        }

                        if (IsCurrentApp(clientAppId))
                        {
                            // Default-app profiles go through the administrator path, so they are
                            // persisted and may block or unblock datatypes.
                            await SetDatatypeStateInternalAsync(datatypeId, state, UserRole.Administrator, ct)
                                .ConfigureAwait(false);
                        }
                        else
                        {
                            await ProcessDatatypeState(datatypeId, state, clientAppId, metadata, ct).ConfigureAwait(false);
                        }

                        _log.Info(
                            $"{prefix} the {name} datatype was set to {state}");
                    }
                    catch (Exception ex)
                    {
                        // A failure on one datatype is logged and the rest are still applied; the
                        // profiles are still marked as applied afterwards.
                        _log.Error(ex, $"{prefix} setting the {name} datatype state to {state}");
                    }
                }

                _profilesApplied = true;
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Applying Configuration Profiles");
        }
    }

    /// <summary>
    /// Factored-out method to continue initializing the Collection Manager once the Instrumentation Data Manager plugin is initialized.
    /// DO NOT USE THIS TO INITIALIZE ANY DATA MANAGER OPERATIONS!
    /// </summary>
    private async Task OnInstrumentationDataManagerInitializedAsync()
    {
        // The retention duration must be read before plugins start, since everything after this
        // depends on the data manager being ready.
        _retentionDuration =
            await _instrumentationDm
                .GetRetentionDurationAsync();

        // Scan and Start plugins
        var plugins = StartPlugins();

        // Plugins are registered for metadata aggregation before restrictions and the scheduler
        // are initialized, so those steps can see the available datatypes.
        InitializePluginState(plugins);

        await InitializeDatatypeCollectionRestrictionsAsync().ConfigureAwait(false);

        await InitializeSchedulerAsync().ConfigureAwait(false);

        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }

        if (!_scheduler.IsStarted())
        {
            // The scheduler is started only once; a repeated call leaves a running scheduler
            // alone.
            await StartSchedulerAsync().ConfigureAwait(false);
        }

        // Events raised by plugins before initialization finished were buffered; they are replayed
        // only if any were actually captured.
        if (_earlyDatatypeValueChangedEvents.IsValueCreated)
        {
            HandleEarlyEvents();
        }
    }

    /// <summary>
    /// Initializes the plugin state (metadata aggregation).  Use this to allow all
    /// plugins to begin providing datatypes.
    /// </summary>
    private void InitializePluginState(List<ICollector> plugins)
    {
        RegisterPluginsAndMetadata(plugins);
    }

    /// <summary>
    /// Starts any supported instrumentation plugins.
    /// </summary>
    private List<ICollector> StartPlugins()
    {
        // Plugins are found by file name pattern, so only assemblies named like these are loaded.
        var collectorSourceHelper = new AgentPluginSourceHelper(_log, "Torritix.TechHub.Plugins.*Collector.dll");
        var pluginSourceHelper = new AgentPluginSourceHelper(_log, "Torritix.TechHub.Plugins.*Plugin.dll");

        var frameworkPluginManager = AgentInstance.Current.PluginManager;
        var plugins = frameworkPluginManager.LoadPluginsFromSources<IAgentPlugin>(
            collectorSourceHelper,
            pluginSourceHelper).Cast<IFrameworkPlugin>().ToList();

        foreach (var plugin in plugins.Cast<IAgentPlugin>())
        {
            _log.Verbose($@"Loaded plugin: {plugin.GetAgentPluginInfo().PluginName}");
        }

        foreach (var plugin in plugins.Cast<ICollector>())
        {
            // Handlers are attached before the plugins start so no value change raised during
            // startup is missed.
            plugin.DatatypeValueChanged += OnDatatypeValueChanged;
        }

        var startedPlugins =
            AgentInstance.Current.PluginManager.StartPlugins(plugins);

        foreach (var plugin in startedPlugins.Cast<IAgentPlugin>())
        {
            _log.Verbose($@"Started plugin: {plugin.GetAgentPluginInfo().PluginName}");
        }

        // The two counts differ when some loaded plugins fail to start; only the started ones are
        // returned and registered.
        _log.Info($"{nameof(StartPlugins)}: Started {startedPlugins.Count} plugins from {plugins.Count} loaded plugins.");

        return startedPlugins.Cast<ICollector>().ToList();
    }
}
