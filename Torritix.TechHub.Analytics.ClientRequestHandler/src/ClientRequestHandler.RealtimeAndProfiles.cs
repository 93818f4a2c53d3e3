/*
 * Handles client requests for realtime alert monitoring and sets up or tears down a client's
 * configuration profiles as apps register and unregister. Each public request method checks its
 * arguments, links the caller's token to the handler-wide _tokenSource, waits for
 * _notificationSupport to report startup, checks that the client is registered, and then delegates
 * to _alertManager. Registration events start profile work without awaiting it, so those paths log
 * their own failures instead of throwing. EnableDatatypesAsync and the disable callback inside
 * DisableConfigurationProfileAsync mirror each other: analysis and non-realtime alert datatypes
 * are switched between Enabled and Dormant, while realtime alerts get a per-profile custom alert
 * request. Shared helpers resolve datatype metadata, filter empty results and validate time
 * ranges.
 */
#nullable enable
namespace Torritix.TechHub.Analytics;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Metadata;
using ConfigurationProfileRequestHandlerHelper = Torritix.TechHub.Common.Utilities.Helpers.ConfigurationProfileRequestHandlerHelper;
using DataManager = Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using DatatypeItem = Torritix.TechHub.Sdk.Common.DatatypeItem;
using ExceptionAggregator = Torritix.TechHub.Sdk.Common.Utilities.Helpers.ExceptionAggregator;
using IConfigurationProfile = Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler.IConfigurationProfile;
using InitializationNotificationSupport = Torritix.TechHub.Sdk.Common.Utilities.Helpers.InitializationNotificationSupport;
using PluginProxy = Torritix.TechHub.Sdk.Common.Utilities.Helpers.PluginProxy;



public partial class ClientRequestHandler :
    BaseClientRequestHandler<IDataManager>,
    IClientRequestHandler,
    IAppRegistration,
    DataManager.IStreamingSupport,
    IDataStreaming,
    IInitializationNotificationSupport,
    ISecureFileStoreClient {

    /// <inheritdoc cref="IAlertRequest.MonitorRealtimeAlertAsync"/>
    public async Task<DatatypeStateChangeRequestId> MonitorRealtimeAlertAsync(ClientAppId appId, DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken) {
        ArgumentNullException.ThrowIfNull(appId);
        ArgumentNullException.ThrowIfNull(datatypeId);
        ArgumentNullException.ThrowIfNull(cancellationToken);

        // Cancellation is checked before the metadata lookup, so a call that is already canceled
        // fails before doing any work.
        cancellationToken.ThrowIfCancellationRequested();

        // Verify the datatype is known and of the correct type
        IAlertDatatypeMetadata? metadata = TechHub.Common.DatatypeMetadataVault.Alert.GetMetadata(datatypeId);
        // A null result means the id is not in the Alert metadata vault, which is reported as a
        // bad argument naming datatypeId.
        if (metadata is null) {
            throw new ArgumentException($"{datatypeId} is not an existing Alert datatype", nameof(datatypeId));
        }

        // A known alert of any non-RealTime type is rejected with InvalidOperationException
        // instead, because the id itself is valid.
        if (metadata.AlertType != TechHub.Metadata.Interfaces.AlertType.RealTime) {
            throw new InvalidOperationException($"{metadata.Name} must be an Realtime Alert datatype");
        }

        using CancellationTokenSource linkedTokenSource = _tokenSource.LinkToken(cancellationToken);
        // The linked token cancels when either the caller's token or the handler-wide _tokenSource
        // cancels. The using declaration disposes the link when the method returns.
        CancellationToken ct = linkedTokenSource.Token;
        // The call blocks until startup has been signaled, so no request reaches the managers
        // before initialization.
        await _notificationSupport.WaitForStartAsync(ct)
                .ConfigureAwait(continueOnCapturedContext: false);

        // Validate the client is registered
        await ValidateClientRegisteredAsync(appId, ct)
                .ConfigureAwait(continueOnCapturedContext: false);

        // The datatype has passed the RealTime check, so only realtime alert datatypes reach the
        // alert manager through this path.
        return await _alertManager.MonitorRealtimeAlertAsync(appId, datatypeId,
                                                             duration, ct)
                .ConfigureAwait(continueOnCapturedContext: false);
    }
    /// <inheritdoc cref="IAlertRequest.RetrieveRealtimeAlertMonitoringRequestsAsync"/>
    public async Task<IEnumerable<DatatypeStateChangeRequest>> RetrieveRealtimeAlertMonitoringRequestsAsync(ClientAppId appId, DatatypeId datatypeId, CancellationToken cancellationToken) {
        ArgumentNullException.ThrowIfNull(appId);
        ArgumentNullException.ThrowIfNull(datatypeId);
        ArgumentNullException.ThrowIfNull(cancellationToken);

        cancellationToken.ThrowIfCancellationRequested();

        using CancellationTokenSource linkedTokenSource = _tokenSource.LinkToken(cancellationToken);
        CancellationToken ct = linkedTokenSource.Token;
        await _notificationSupport.WaitForStartAsync(ct)
                .ConfigureAwait(continueOnCapturedContext: false);

        // Validate the client is registered
        await ValidateClientRegisteredAsync(appId, ct)
                .ConfigureAwait(continueOnCapturedContext: false);

        // Unlike MonitorRealtimeAlertAsync, this method does not check the datatype's metadata, so
        // datatypeId goes to the alert manager unvalidated.
        return await _alertManager.RetrieveRealtimeAlertMonitoringRequestsAsync(appId, datatypeId, ct)
                .ConfigureAwait(continueOnCapturedContext: false);
    }
    /// <inheritdoc cref="IAlertRequest.CancelRealtimeAlertMonitoringRequestAsync"/>
    public async Task CancelRealtimeAlertMonitoringRequestAsync(ClientAppId appId, DatatypeStateChangeRequestId datatypeStateChangeRequestId, CancellationToken cancellationToken) {
        ArgumentNullException.ThrowIfNull(appId);
        ArgumentNullException.ThrowIfNull(datatypeStateChangeRequestId);
        ArgumentNullException.ThrowIfNull(cancellationToken);

        cancellationToken.ThrowIfCancellationRequested();

        using CancellationTokenSource linkedTokenSource = _tokenSource.LinkToken(cancellationToken);
        CancellationToken ct = linkedTokenSource.Token;
        await _notificationSupport.WaitForStartAsync(ct)
                .ConfigureAwait(continueOnCapturedContext: false);

        // Validate the client is registered
        await ValidateClientRegisteredAsync(appId, ct)
                .ConfigureAwait(continueOnCapturedContext: false);

        // The request id is passed on unchecked, and the alert manager decides what an unknown or
        // foreign id means.
        await _alertManager.CancelRealtimeAlertMonitoringRequestAsync(appId, datatypeStateChangeRequestId, ct)
                .ConfigureAwait(continueOnCapturedContext: false);
    }

    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;
    /// <inheritdoc />
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
        await _notificationSupport.GetCurrentInitializationStateAsync();

    /// <summary>
    /// Performs the pre-actions necessary to initiate client requested actions.
    /// </summary>
    /// <param name="cancellationToken">The reason the item was canceled.</param>
    /// <returns>A <see cref="CancellationTokenSource"/> that can be used to abort work or interrupt wait operations.</returns>
    private async Task<CancellationTokenSource> PublicMethodCommonInitialCode(CancellationToken cancellationToken) => await PublicMethodCommonInitialCode(null, cancellationToken).ConfigureAwait(false);

    /// <summary>
    /// Performs the pre-actions necessary to initiate client requested actions.
    /// </summary>
    /// <param name="cancellationToken">The reason the item was canceled.</param>
    /// <returns>A <see cref="CancellationTokenSource"/> that can be used to abort work or interrupt wait operations.</returns>
    private async Task<CancellationTokenSource> PublicMethodCommonInitialCode(ClientAppId? clientAppId, CancellationToken cancellationToken) {
        // The source is declared outside the try so the catch can dispose it when it was created
        // but a later step failed.
        CancellationTokenSource? cts = null;
        try {
            // Create a CancellationTokenSource that is linked to the provided cancellation token and one that we created locally
            cts = _tokenSource.LinkToken(cancellationToken);

            // Waiting on the linked token lets either the caller or the handler's shutdown end the
            // wait.
            await _notificationSupport.WaitForStartAsync(cts.Token)
                    .ConfigureAwait(continueOnCapturedContext: false);

            // If needed, validate the client is registered
            if (clientAppId is not null) {
                // The registration check is skipped when no client id is passed, as the
                // single-argument overload does.
                await ValidateClientRegisteredAsync(clientAppId, cts.Token)
                        .ConfigureAwait(continueOnCapturedContext: false);
            }

            // Ownership passes to the caller, which must dispose the returned source, as the using
            // declaration in RetrieveAlertSubscriptionsRequestsForClientAsync does.
            return cts;
        } catch {
            // If the wait or the registration check throws, the linked source is disposed here,
            // because the caller never receives it.
            cts?.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Drops every item that DatatypeItem.IsEmpty reports as empty. The filter is deferred and runs
    /// as the result is enumerated.
    /// </summary>
    private static IEnumerable<TDatatype> ResultFilter<TDatatype>(IEnumerable<TDatatype> source)
        where TDatatype : IDatatypeItem => source.Where(x => !DatatypeItem.IsEmpty(x));

    /// <summary>
    /// This is the async-stream form of ResultFilter, with the same test applied lazily per item.
    /// </summary>
    private static IAsyncEnumerable<TDatatype> ResultFilterAsync<TDatatype>(IAsyncEnumerable<TDatatype> source)
        where TDatatype : IDatatypeItem => source.Where(x => !DatatypeItem.IsEmpty(x));

    /// <summary>
    /// For alert tuples, only the alert item is tested for emptiness, and the string half plays no
    /// part in filtering.
    /// </summary>
    private static IAsyncEnumerable<(IAlertDatatypeItem, string)> ResultFilterAsync(IAsyncEnumerable<(IAlertDatatypeItem, string)> source) => source.Where(x => !DatatypeItem.IsEmpty(x.Item1));

    private void OnBaseInitialized(InitializationState state) {
        // The flag is true only for the Initialized state, and any other state clears it.
        _baseInitialized = state == InitializationState.Initialized;

        // The profile helper is rebuilt on every call, whatever the state, and replaces any
        // previous instance.
        _configurationProfiles = new ConfigurationProfileRequestHandlerHelper(DataManager, _log);

        // Initialization is signaled only when the notification helper reports its conditions met.
        if (_notificationSupport.InitializationConditionsMet()) {
            _notificationSupport.SignalInitialization();
        }
    }

    private void OnAppRegistered(object? sender, AppRegistrationStateEventArgs e) {
        _log.Trace("Entering OnAppRegistered");
        // The returned task is not awaited, so the event handler returns at once.
        // ActivateConfigurationProfileAsync catches and logs its own exceptions, and it runs under
        // the handler-wide token rather than one from the event.
        ActivateConfigurationProfileAsync(e.AppId, _tokenSource.Token);
    }

    private void OnAppUnregistered(object? sender, AppRegistrationStateEventArgs e) {
        _log.Trace("Entering OnAppUnregistered");
        // This is fire-and-forget like OnAppRegistered, and DisableConfigurationProfileAsync logs
        // its own failures.
        DisableConfigurationProfileAsync(e.AppId, _tokenSource.Token);
    }

    private async Task ActivateConfigurationProfileAsync(ClientAppId clientAppId, CancellationToken cancellationToken) {
        try {
            // EnableDatatypesAsync is passed as the callback that receives a single profile to
            // enable.
            await _configurationProfiles.ActivateConfigurationProfilesForClientAsync(clientAppId,
                                                                                     EnableDatatypesAsync, cancellationToken);
        } catch (Exception e) {
            // Exceptions stop here, because nothing awaits this task.
            _log.Error($"An unexpected exception occurred while activating profiles for {clientAppId}: {e}");
        }
    }

    private async Task DisableConfigurationProfileAsync(ClientAppId clientAppId, CancellationToken cancellationToken) {
        try {
            // The three unregistration steps each run through the aggregator, and
            // ThrowIfExceptionsPresent at the end raises what it collected.
            ExceptionAggregator aggregator = new();
            await aggregator.ExecuteAsync(async () => {
                // The client's alert subscriptions are removed first.
                await _alertManager.UnsubscribeClientAsync(clientAppId, cancellationToken);
            });

            await aggregator.ExecuteAsync(async () => {
                // The client's outstanding alert requests are cancelled next.
                await _alertManager.CancelAllClientRequestsAsync(clientAppId, cancellationToken);
            });

            await aggregator.ExecuteAsync(async () => {
                // The callback undoes what EnableDatatypesAsync did for one profile.
                await _configurationProfiles.DisableConfigurationProfilesForClientAsync(clientAppId, async (profile, ct) => {
                    await _notificationSupport.WaitForStartAsync(ct)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    // All profiles are reloaded so that datatypes still used by another enabled
                    // profile can be kept.
                    IEnumerable<IConfigurationProfile> profiles = await _configurationProfiles.LoadConfigurationProfilesAsync(ct);
                    // This is a deferred query, so each Contains call re-runs Where, SelectMany
                    // and Distinct over the loaded profiles. For example, if profile A is Enabled
                    // with ids 1 and 2, and profile B lists 2 and 3 but is not Enabled, then the
                    // set is {1, 2}; disabling B keeps 2 and sets 3 back to dormant.
                    IEnumerable<DatatypeId> stillEnabledDatatypes = profiles.Where(p => p.State == ProfileState.Enabled)
                                                                            .SelectMany(p => p.DatatypeIds)
                                                                            .Distinct();
                    // Each datatype is handled in its own try, so one failure is logged and the
                    // remaining datatypes are still processed.
                    foreach (DatatypeId datatypeId in profile.DatatypeIds) {
                        try {
                            (IDatatypeStateManagement? mgr, IDatatypeMetadata? metadata) = await GetMetadataAsync(datatypeId, ct);

                            if (metadata is IAnalysisDatatypeMetadata) {
                                // An analysis datatype still listed by an enabled profile stays
                                // enabled.
                                if (stillEnabledDatatypes.Contains(datatypeId)) {
                                    continue;
                                }

                                // The analysis datatype is reset to Dormant with the Admin role,
                                // matching the role EnableDatatypesAsync used to enable it.
                                await _analysisManager.SetDatatypeStateAsync(datatypeId, DatatypeState.Dormant, UserRole.Admin, ct);
                                _log.Info($"Set analysis datatype {datatypeId} state back to dormant");
                                continue;
                            }

                            if (metadata is not IAlertDatatypeMetadata alertMetadata) {
                                _log.Error($"{datatypeId} is not an alert or analysis datatype");
                                continue;
                            }

                            // A realtime alert is cancelled for all items under a client id built
                            // from this profile's id. This is the same id under which
                            // EnableDatatypesAsync submitted it, so other profiles' requests are
                            // unaffected and the enabled-profile check is not needed.
                            if (alertMetadata.AlertType == TechHub.Metadata.Interfaces.AlertType.RealTime) {
                                await _alertManager.CancelCustomAlertRequestAsync(new ClientAppId(profile.ProfileId.ToString()),
                                                                                  datatypeId, ItemId.All, ct);
                                _log.Info($"Cancelled custom alert request for alert datatype {datatypeId}");
                                continue;
                            }

                            // Any alert type other than RealTime or Computed falls through without
                            // any change.
                            if (alertMetadata.AlertType == TechHub.Metadata.Interfaces.AlertType.Computed) {
                                // A computed alert shared with an enabled profile is left enabled.
                                if (stillEnabledDatatypes.Contains(datatypeId)) {
                                    continue;
                                }

                                // Otherwise the computed alert is reset to Dormant through the
                                // alert manager.
                                await _alertManager.SetDatatypeStateAsync(datatypeId, DatatypeState.Dormant, UserRole.Admin, ct);
                                _log.Info($"Set non-RealTime alert datatype {datatypeId} state back to dormant");
                                continue;
                            }
                        } catch (Exception e) {
                            // The warning names both the profile and the datatype, so partial
                            // failures can be traced.
                            _log.Warning(e, $"Failed to cancel custom {profile.ProfileId} profile alerts or set the state back to dormant for datatypeId {datatypeId}");
                        }
                    }
                }, cancellationToken);
            });

            // This surfaces failures from any of the three steps after all of them have run.
            aggregator.ThrowIfExceptionsPresent("Failures occurred while performing unregistration steps");
        } catch (Exception e) {
            // The failure summary is logged at error level and the exception details at debug
            // level, and nothing propagates to the unawaited caller.
            _log.Error("Failed to perform unregistration actions")
                .Debug(e);
        }
    }

    private async Task EnableDatatypesAsync(IConfigurationProfile profile, CancellationToken ct) {
        // Profile activation can be triggered before startup, so enabling waits for it just like
        // the public request methods.
        await _notificationSupport.WaitForStartAsync(ct)
                .ConfigureAwait(continueOnCapturedContext: false);

        _log.Debug($"Enabling datatypes for profileId: {profile.ProfileId}");

        // Each datatype is handled independently, and the catch below logs a failure and moves on
        // to the next id.
        foreach (DatatypeId datatypeId in profile.DatatypeIds) {
            try {
                (IDatatypeStateManagement mgr, IDatatypeMetadata metadata) = await GetMetadataAsync(datatypeId, ct);

                // Set the datatype state
                IAnalysisDatatypeMetadata? analysisMetadata = metadata as IAnalysisDatatypeMetadata;
                if (analysisMetadata is not null) {
                    // Analysis datatypes are simply switched to Enabled with the Admin role.
                    await mgr.SetDatatypeStateAsync(analysisMetadata.DatatypeId, DatatypeState.Enabled, UserRole.Admin, ct);
                    _log.Debug("Enabled analysis datatype " + analysisMetadata.Name);
                    continue;
                }

                IAlertDatatypeMetadata? alertMetadata = metadata as IAlertDatatypeMetadata;
                if (alertMetadata is not null) {
                    // Only register for an alert if it's a RealTime alert
                    if (alertMetadata.AlertType != TechHub.Metadata.Interfaces.AlertType.RealTime) {
                        // Non-realtime alerts are enabled as a datatype state and get no custom
                        // alert request.
                        await mgr.SetDatatypeStateAsync(alertMetadata.DatatypeId, DatatypeState.Enabled, UserRole.Admin, ct).ConfigureAwait(false);
                        _log.Debug("Enabled alert datatype " + alertMetadata.Name);
                        continue;
                    }

                    // Register for an alert for the datatype
                    CustomAlertRequestData data = new(new ClientAppId(profile.ProfileId.ToString()), datatypeId,
                                                      ItemId.All, alertMetadata.DefaultAlertParameters, AlertParameterType.DefaultParameters);
                    // A realtime alert instead gets a custom request for all items, using the
                    // datatype's default parameters and keyed by a client id made from the profile
                    // id, which DisableConfigurationProfileAsync later cancels by the same id.
                    await _alertManager.SubmitCustomAlertRequestAsync(data, ct).ConfigureAwait(false);
                    _log.Debug("Registered default alert for datatype " + alertMetadata.Name);
                    continue;
                }

                // This throw is caught by the catch below, so it ends only the current datatype.
                throw new InvalidOperationException($"Metadata for {metadata.Name} cannot be coerced to one of AnalysisDatatypeMetadata or AlertDatatypeMetadata");
            } catch (Exception e) {
                // The message text is constant, and the datatype id and exception go to the
                // chained debug entry.
                const string log = $"Failed to enable/subscribe for datatype";
                _log.Error(log)
                    .Debug(datatypeId, e);
            }
        }
    }

    /// <summary>
    /// The analysis manager is tried before the alert manager. For an alert id, the analysis lookup
    /// returns null or throws, the alert lookup returns metadata, and the result is the pair
    /// (_alertManager, metadata).
    /// </summary>
    private async Task<(IDatatypeStateManagement Manager, IDatatypeMetadata Metadata)> GetMetadataAsync(DatatypeId datatypeId, CancellationToken ct) {
        try {
            // Any exception from this lookup, cancellation included, is logged at info level and
            // treated as "not an analysis datatype".
            IAnalysisDatatypeMetadata? metadata = await _analysisManager.GetDatatypeMetadataAsync(datatypeId, ct).ConfigureAwait(false);
            if (metadata is not null) {
                return (_analysisManager, metadata);
            }
        } catch (Exception) {
            _log.Info($"{datatypeId} is not an analysis datatype");
        }

        try {
            // The alert lookup follows the same rule, where a null result or an exception means
            // "not an alert datatype".
            IAlertDatatypeMetadata? metadata = await _alertManager.GetDatatypeMetadataAsync(datatypeId, ct).ConfigureAwait(false);
            if (metadata is not null) {
                return (_alertManager, metadata);
            }
        } catch (Exception) {
            _log.Info($"{datatypeId} is not an alert datatype");
        }

        // This is reached only when neither manager returned metadata.
        throw new InvalidOperationException($"Unknown datatype id {datatypeId}");
    }

    /// <summary>
    /// Validates the time parameters.
    /// </summary>
    /// <param name="fromTime">From time.</param>
    /// <param name="toTime">To time.</param>
    private void ValidateTimeParameters(DateTimeOffset fromTime, DateTimeOffset toTime) {
        // Negative time range check
        if (toTime.Subtract(fromTime) < TimeSpan.Zero) {
            // An equal fromTime and toTime gives a zero span and passes; only toTime earlier than
            // fromTime fails.
            ThrowArgumentException($"Negative time range from {fromTime} to {toTime}");
        }
        // Future time range check
        if (DateTimeOffset.UtcNow.Subtract(fromTime) < TimeSpan.Zero) {
            // DateTimeOffset subtraction works on UTC instants, so a fromTime in any offset is
            // compared correctly against the current moment.
            ThrowArgumentException($"Future time range from {fromTime} to {toTime}");
        }
        // From time cannot be past the current time
        DateTimeOffset now = DateTimeOffset.Now;
        // DateTimeOffset comparison also uses the UTC instant, so the local offset of now does not
        // change this result.
        if (fromTime > now) {
            ThrowArgumentException($"{nameof(fromTime)}({fromTime}) is past the current time ({now})");
        }
        // To time cannot be past the end of the current day
        DateTimeOffset endTime = now.ToDateOnly()
                                    .AddDays(1)
                                    .ToLocalMidnight(now.GetLocalUtcOffset());
        // The end bound is midnight at the start of the next day, built with the current local UTC
        // offset. If it is now 15:00, a toTime of 23:59 today passes, while 00:30 tomorrow fails.
        if (toTime > endTime) {
            ThrowArgumentException($"{nameof(toTime)}({toTime}) cannot be past {endTime}");
        }
    }

    /// <inheritdoc cref="IAlertRequest.RetrieveAlertSubscriptionsRequestsForClientAsync"/>
    public async Task<IEnumerable<AlertSubscription>> RetrieveAlertSubscriptionsRequestsForClientAsync(ClientAppId clientAppId, CancellationToken ct) {
        using CancellationTokenSource cts = await PublicMethodCommonInitialCode(clientAppId, ct).ConfigureAwait(false);
        // The alert manager receives the caller's token rather than cts.Token, so the linked
        // source only covers the startup wait and the registration check.
        return await _alertManager.RetrieveSubscriptionsRequestsForClientAsync(clientAppId, ct)
                                  .ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// The alert parameters of a subscription, which holds them serialized, read as the parameters
    /// type of the subscription's alert datatype; null when it has none.
    /// </summary>
    private async Task<IAlertParameters> ParametersOfAsync(AlertSubscription subscription, CancellationToken ct) =>
        subscription.Parameters is null
            ? null
            : (IAlertParameters)Newtonsoft.Json.JsonConvert.DeserializeObject(subscription.Parameters,
                (await _alertManager.GetDatatypeMetadataAsync(subscription.DatatypeId, ct).ConfigureAwait(false)).AlertParametersType);

    /// <summary>
    /// A manager that is not a PluginProxy makes the cast yield null, and it counts as ready.
    /// </summary>
    private bool IsAnalysisReady() => (_analysisManager as PluginProxy)?.IsReady() ?? true;
    /// <summary>
    /// The alert manager follows the same rule, where only a proxied manager is asked for its
    /// readiness.
    /// </summary>
    private bool IsAlertReady() => (_alertManager as PluginProxy)?.IsReady() ?? true;
    /// <summary>
    /// This adapts the event signature to OnBaseInitialized and passes only the new state.
    /// </summary>
    private void OnBaseInitializedState(object s, InitializationStateEventArgs e) => OnBaseInitialized(e.CurrentState);

    /// <summary>
    /// The attribute tells nullable flow analysis that the callers' checks in
    /// ValidateTimeParameters end control flow.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.DoesNotReturn]
    private void ThrowArgumentException(string message) {
        // The message is logged at debug level before the throw, so rejected ranges show up in the
        // log even if the caller swallows the exception.
        _log.Debug(message);
        throw new ArgumentException(message);
    }
}
