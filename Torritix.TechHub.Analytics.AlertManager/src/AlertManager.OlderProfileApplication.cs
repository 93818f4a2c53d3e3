/*
 * Restores stored custom alert requests and then applies stored configuration profiles for the
 * alert manager. LoadCustomAlertsAsync reads requests from the analytics data manager, rebuilds
 * each one with its datatype's parameter type and re-registers it, then calls
 * ApplyConfigurationProfiles. Each stage has its own lock and completion flag, so repeated or
 * concurrent calls do the work once. A failure before a flag is set leaves it unset, so a later
 * call can retry, while failures of single requests or profiles are logged and skipped.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>
/// Manages <see cref="CustomAlertRequest"/>s and <see cref="RealtimeCustomAlert"/>s.
/// </summary>
public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
{
    /// <inheritdoc/>
    protected override async Task LoadCustomAlertsAsync(CancellationToken ct)
    {
        try
        {
            // This fast path avoids the lock. The flag is checked again once the lock is held, so
            // a caller that waited behind another loader does not restore the requests twice.
            if (_customAlertsLoaded)
            {
                return;
            }

            using var customAlertsGuard = await _customAlertsSync.SpinAsync(Timeout.InfiniteTimeSpan, ct);

            if (!_customAlertsLoaded)
            {
                ValidateDataManagerDependency();

                _log.Trace($"{nameof(LoadCustomAlertsAsync)}: Attempting to load collection requests");

                var requests = await _analyticsDm.LoadCustomAlertRequestsAsync(ct);

                // A null result and an empty sequence both take the else branch. That branch marks
                // loading done and returns without applying configuration profiles.
                if (requests?.Count() is not (    null or 0))
                {
                    var requestsToRemove = new List<CustomAlertRequestData>();

                    foreach (var request in requests)
                    {
                        if (ct.IsCancellationRequested)
                        {
                            break;
                        }

                        try
                        {
                            // The stored parameters are JSON, deserialized into the
                            // AlertParametersType from the request's datatype metadata. An unknown
                            // datatype or malformed JSON throws here, which skips only this
                            // request.
                            var requestToAdd = CustomAlertRequestData.Create(request.ClientAppId,
                                                                             request.DatatypeId,
                                                                             request.ItemId,
                                                                             (IAlertParameters)JsonConvert.DeserializeObject(request.ParametersString,
                                                                             GetMetadata(request.DatatypeId).AlertParametersType),
                                                                             request.RequestId,
                                                                             request.Received,
                                                                             request.Duration,
                                                                             AlertParameterType.Unknown);

                            // DoNotStore is passed because the request was just read from the data
                            // manager.
                            await RegisterCustomRealtimeAlertRequestInternalAsync(requestToAdd,
                                                                                  DatabaseBehavior.DoNotStore,
                                                                                  ct);
                        }
                        catch (Exception ex)
                        {
                            _log.Error(ex, "Failed to restore a custom alert request");
                        }
                    }
                }
                else
                {
                    _log.Info("No custom alert requests to restore");
                    _customAlertsLoaded = true;
                    return;
                }

                await ApplyConfigurationProfiles(ct);

                _customAlertsLoaded = true;
            }
        }
        catch (Exception ex)
        {
            // The exception is logged as a warning rather than rethrown, so callers continue.
            _log.Warning($"An exception occurred during {nameof(LoadCustomAlertsAsync)}: {ex}");
        }
    }

    /// <summary>
    /// Applies all the stored Configuration Profiles.
    /// </summary>
    /// <param name="ct">The <see cref="CancellationToken"/> used to interrupt the method.</param>
    /// <returns>A <see cref="Task"/> that represents the operation.</returns>
    private async Task ApplyConfigurationProfiles(CancellationToken ct)
    {
        try
        {
            // The wait for this lock is bounded at five minutes, unlike the infinite wait used for
            // custom alerts.
            using var profilesSync = await _profilesSync.SpinAsync(TimeSpan.FromMinutes(5), ct);

            if (!_profilesApplied)
            {
                var profiles = await GetAllStateAndInfo(ct)
                                     .ConfigureAwait(false);

                // All profiles are prepared together before any datatype state is set.
                await PrepareProfilesAsync(profiles, ct)
                     .ConfigureAwait(false);

                foreach (var (datatypeId, stateAndInfo) in profiles)
                {
                    var (state, clientAppId, metadata) = stateAndInfo;
                    // For example, a default profile gives "Default Configuration Profile:". Any
                    // other profile gives the client app id's string followed by the same text.
                    var profileName = $"{(IsDefaultProfile(clientAppId) ? "Default" : clientAppId.ToString())} Configuration Profile:";
                    var name = metadata.Name;

                    try
                    {
                        // Default profiles set the datatype state directly under the Maintainer
                        // role. Other profiles go through the per-client path, which also receives
                        // the client app id and metadata.
                        if (IsDefaultProfile(clientAppId))
                        {
                            await SetDatatypeStateInternalAsync(datatypeId,
                                                                state,
                                                                UserRole.Maintainer,
                                                                ct)
                                 .ConfigureAwait(false);
                        }
                        else
                        {
                            await SetProfileDatatypeStateAsync(datatypeId,
                                                               state,
                                                               clientAppId,
                                                               metadata,
                                                               ct)
                                 .ConfigureAwait(false);
                        }
                        _log.Info($"{profileName} set the {name} datatype state to {state}");

                    }
                    catch (Exception ex)
                    {
                        // A failed profile is logged and the loop moves on, so one bad datatype
                        // does not block the rest.
                        _log.Error(ex, $"{profileName} setting the {name} datatype state to {state}");
                    }
                }

                // This is set even if some profiles failed above, so later calls do not retry
                // them.
                _profilesApplied = true;
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Applying Configuration Profiles");
        }
    }
}
