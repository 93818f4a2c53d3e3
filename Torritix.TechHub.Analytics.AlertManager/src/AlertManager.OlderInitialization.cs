/*
 * Runs the alert manager's startup once the base reports Initialized. It subscribes to datatypes,
 * loads the persisted datatype states, loads custom alerts, then applies configuration profiles,
 * awaiting each step before the next. It signals initialization when the notification conditions
 * are met. Flags on the instance mark which steps are done, and a lock on datatype loading keeps
 * concurrent callers from loading twice. The file also registers custom realtime alert requests,
 * auto-starting a not-yet-started datatype. It runs computed alerts too, caching the results of
 * all-item queries.
 */
#pragma warning disable CA1416

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using IDisposable = System.IDisposable;
using TimeInterval = Torritix.TechHub.Analytics.Common.TimeInterval;

namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>
/// The public facing interface to the Alert Manager.
/// </summary>
public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
{
    /// <inheritdoc/>
    protected override async void OnBaseInitialized(InitializationState state)
    {
        // The method is async void, so a thrown exception cannot reach the caller; the catch below
        // logs every failure from any step instead.
        try
        {
            // Once a call has seen the Initialized state, every later call returns here without
            // rerunning any step.
            if (_baseInitialized)
            {
                return;
            }

            // Any state other than Initialized leaves the flag false, so a later call with
            // Initialized still runs the full sequence.
            _baseInitialized = (state == InitializationState.Initialized);

            if (_baseInitialized)
            {
                foreach (IAlertDatatypeMetadata datatype in AvailableDatatypeMetadata)
                {
                    _ = datatype;
                }

                if (!_subscribed)
                {
                    // Get updates on configuration profile changes from the orchestrator.
                    await SubscribeToDatatypesAsync();
                }

                // Each step is skipped when its own flag shows it already ran, so only unfinished
                // steps run.
                if (!_datatypesLoaded)
                {
                    await LoadDatatypeStatesAsync(_tokenSource.Token);
                }

                if (!_customAlertsLoaded)
                {
                    await LoadCustomAlertsAsync(_tokenSource.Token).ConfigureAwait(false);
                }

                if (!_profilesApplied)
                {
                    // Make sure that we've been given configuration profiles from the orchestrator.
                    await ApplyConfigurationProfiles(_tokenSource.Token).ConfigureAwait(false);
                }

                // Signalling is left to the notification support's own conditions; if they are not
                // yet met, nothing is signalled here.
                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }
            }
        }
        catch (Exception e)
        {
            Log.Error($"{nameof(OnBaseInitialized)}: {e}");
        }
    }

    private async Task<IEnumerable<IAlertDatatypeItem>> RunComputedAlertAndUpdateCacheAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters parameters, AlertParameterType alertParameterType, ComputedAlertType computedAlertType, CancellationToken ct, CacheKey cacheKey)
    {
        // The datatype ID is resolved to its metadata before the alert is computed.
        IEnumerable<IAlertDatatypeItem> alerts = await RunComputedAlertInternalAsync(clientAppId, GetMetadata(datatypeId), itemId, fromTime, toTime, parameters, alertParameterType, computedAlertType, ct);

        // The cache is written only for queries over all items that return at least one alert; a
        // single-item query or an empty result leaves the cached entry as it was.
        if (itemId.IsAll && alerts.Any())
        {
            _datatypeCache.Update(cacheKey, alerts.ToList());
        }

        return alerts;
    }

    /// <inheritdoc/>
    public async Task<CustomAlertRequestId> RegisterCustomRealtimeAlertRequestInternalAsync(CustomAlertRequestData customAlertRequest, DatabaseBehavior behavior, CancellationToken ct)
    {
        ValidateDataManagerDependency();

        var metadata = GetMetadata(customAlertRequest.DatatypeId);
        // Only realtime datatypes accept custom requests; any other alert type throws before any
        // state changes.
        if (metadata.AlertType != AlertType.Realtime)
        {
            throw new InvalidOperationException($"Cannot create custom parameters for {metadata.Name} alerts of alert type {metadata.AlertType}");
        }

        DatatypeState state = GetDatatypeStateInternal(metadata.DatatypeId);
        // A disabled datatype is rejected here, before it could be auto-started below.
        ThrowIfDisabledDatatype(metadata.DatatypeId, state);

        // Requests can be made for custom realtime alerts even for datatypes that haven't started.  Mark the datatype as started once this happens.
        if (state == DatatypeState.NotStarted)
        {
            Log.Info($"{nameof(RegisterCustomRealtimeAlertRequestInternalAsync)}: Marking datatype {metadata.DatatypeId} as {DatatypeState.Started} now that it has been requested.");
            await SetDatatypeStateInternalAsync(metadata.DatatypeId, DatatypeState.Started, UserRole.Automated, ct);
        }

        var addedCustom = await RegisterCustomAlertInMemoryAsync(customAlertRequest, metadata, ct);
        // The request is always registered in memory, but it is written to the database only when
        // the caller asks for Store.
        if (behavior == DatabaseBehavior.Store)
        {
            await SaveCustomAlertRequestAsync(customAlertRequest, addedCustom, ct);
        }

        Log.Info($"Returning request ID {addedCustom.RequestId} to client app {addedCustom.ClientAppId}");
        return addedCustom.RequestId;
    }

    #region Datatype states

    private async Task LoadDatatypeStatesAsync(CancellationToken ct)
    {
        try
        {
            if (_datatypesLoaded)
            {
                return;
            }

            // This is a double-checked lock: the first check avoids waiting when loading is done.
            // This second check covers a caller that finished loading while this one waited.
            using var _ = await _datatypeLoadSync.SpinAsync(Timeout.InfiniteTimeSpan, _tokenSource.Token);

            if (_datatypesLoaded)
            {
                return;
            }

            // Load the existing datatype states from the DM.
            ValidateDataManagerDependency();

            // Null or empty metadata throws. The outer catch logs it as a warning, and the loaded
            // flag stays false, so a later call can retry.
            if (AvailableDatatypeMetadata?.Any() != true)
            {
                // No additional metadata specifications, okay to bail.
                throw new PluginNotReadyException("The analyzers have not been initialized yet");
            }

            // Review metadata providers for new datatype specifications.
            foreach (IAlertDatatypeMetadata metadata in AvailableDatatypeMetadata!)
            {
                // A failure for one datatype is logged and the loop moves on, so one bad datatype
                // does not stop the others from loading.
                try
                {
                    // First, check our persistence database.  If not found there, register the type we found in
                    // metadata.  This will add it to our database for next time.
                    DatatypeState state = await _analyticsDm.LoadDatatypeStateAsync(metadata.DatatypeId, ct);

                    // A value outside the enum means no stored state was found, so the metadata's
                    // default state is saved and used.
                    if (!EnumValidator.IsValid(state))
                    {
                        // The state isn't registered yet.  Add it.
                        await _analyticsDm.SaveIfNotFoundDatatypeStateAsync(metadata.DatatypeId, metadata.Name, metadata.Version, metadata.DefaultState, ct);
                        state = metadata.DefaultState;
                    }

                    using (await _datatypeStatesAccess.AcquireAsync(metadata.DatatypeId, ct))
                    {
                        _datatypeStates[metadata.DatatypeId] = state;
                    }

                    if (DatatypeStateChanged is not null)
                    {
                        // The event reports a change from the enum's default value to the loaded
                        // state, since no earlier in-memory state exists.
                        await DatatypeStateChanged.SafeInvokeAsync(this, new DatatypeStateChangedEventArgs(metadata.DatatypeId, default(DatatypeState), state));
                    }

                    Log.Trace(metadata.DatatypeId, $"LoadDatatypeStatesAsync: added with state {state}!");

                    // Note that we've not submitted defaults while we're waiting for datatype state to return.
                    _defaultsSubmitted[metadata.DatatypeId] = false;

                    // If the datatype in question is set to Collect state, trigger default alerts to be created.
                    if (state == DatatypeState.Started)
                    {
                        // The default alert covers all items of the datatype under the default app
                        // ID, using the metadata's default parameters.
                        CustomAlertRequestData defaultAlert = new(_defaultAppId, metadata.DatatypeId, ItemId.All, metadata.DefaultAlertParameters, AlertParameterType.Default);

                        // Finish insertion of the defaults.
                        await RegisterCustomAlertInMemoryAsync(defaultAlert, metadata, ct);

                        // Note that the defaults have been submitted.
                        _defaultsSubmitted[metadata.DatatypeId] = true;
                    }
                }
                catch (Exception exception)
                {
                    const string LOG_MESSAGE = "Failed to load the datatype state.";
                    Log.Error(metadata.DatatypeId, LOG_MESSAGE).Debug(metadata.DatatypeId, exception, LOG_MESSAGE);
                }
            }

            // This flag is set even when some datatypes failed inside the loop, so those are not
            // retried by later calls.
            _datatypesLoaded = true;
        }
        catch (Exception exception)
        {
            Log.Warning($"An exception occurred during {nameof(LoadDatatypeStatesAsync)}: {exception}");
        }
    }

    #endregion
}
