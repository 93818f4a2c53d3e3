/*
 * Runs the alert manager's startup once its base reports the Initialized state, then serves the
 * realtime-monitoring calls. On that notification it subscribes to streaming data for realtime
 * dependencies, loads stored datatype states, restores stored custom alert requests and applies
 * configuration profiles, in that order, and then signals initialization if its conditions are
 * met. Each loading step keeps a done flag and its own lock, and checks the flag again inside the
 * lock, so repeated or concurrent calls do the work once. The public monitoring methods link the
 * caller's token, wait for startup and then hand the call to the realtime datatype state manager.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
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
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;

using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin = Torritix.TechHub.Common.PluginInformation.Analytics.AlertManager;


namespace Torritix.TechHub.Analytics.AlertManager
{
	public partial class AlertManager
		: BaseAnalyticsManager<IAlerter,
			IAlertDatatypeMetadata>,
		IAlertManager
	{
		#region Fields

		/// <summary>
		/// Static plugin description, built once per process and shared by every instance.
		/// </summary>
		private static readonly AgentPluginInfo _agentPluginInfo = new()
		{
			PluginName = Name,
			PluginGuid = Plugin.Guid,
			PluginVersion = "3.5.13.8973",
			PluginDescription = "Manages DTP alerts.",
			PluginEnabled = true,
			PluginApiVersion = "3.5.13.8973",
		};

		#endregion

		#region IAlertManager

		/// <inheritdoc />
		public async Task<DatatypeStateChangeRequestId> MonitorRealtimeAlertAsync(ClientAppId appId, DatatypeId datatypeId,
			TimeSpan duration, CancellationToken ct)
		{
			// Replaces ct with the token from LinkToken's source, which the using disposes when
			// the method returns, so that token must not be kept after the call.
			using var linkedToken = LinkToken(ct);
			ct = linkedToken.Token;

			// Startup must finish before the state manager is used; a cancelled token ends this
			// wait.
			await _notificationSupport.WaitForStartAsync(ct)
				.ConfigureAwait(false);

			ct.ThrowIfCancellationRequested();

			await _notificationSupport.WaitForStartAsync(ct)
				.ConfigureAwait(false);

			// The duration is passed on unchanged, and the id returned here identifies the request
			// for later retrieval or cancellation.
			return await _realtimeAlertDatatypeStateManager.EnableAsync(appId, datatypeId, duration, ct)
				.ConfigureAwait(false);
		}

		/// <inheritdoc />
		public async Task<IEnumerable<Torritix.TechHub.Common.DatatypeStateChangeRequest>> RetrieveRealtimeAlertMonitoringRequestsAsync(
			ClientAppId appId, DatatypeId datatypeId, CancellationToken ct)
		{
			using var linkedToken = LinkToken(ct);
			ct = linkedToken.Token;
			// Checks cancellation before waiting, so an already cancelled call fails at once
			// instead of waiting for startup.
			ct.ThrowIfCancellationRequested();

			await _notificationSupport.WaitForStartAsync(ct)
				.ConfigureAwait(false);

			return await _realtimeAlertDatatypeStateManager.RetrieveRequestsAsync(appId, datatypeId, ct)
				.ConfigureAwait(false);
		}

		/// <inheritdoc />
		public async Task CancelRealtimeAlertMonitoringRequestAsync(ClientAppId appId,
			DatatypeStateChangeRequestId requestId, CancellationToken ct)
		{
			using var linkedToken = LinkToken(ct);
			ct = linkedToken.Token;

			await _notificationSupport.WaitForStartAsync(ct)
				.ConfigureAwait(false);

			await _realtimeAlertDatatypeStateManager.CancelAsync(appId, requestId, ct)
				.ConfigureAwait(false);
		}

		#endregion

		#region Common code

		private async Task SubscribeToDatatypesAsync()
		{
			// Waits without a time limit; only cancellation of _tokenSource ends a wait for this
			// lock.
			using var _ = await _subscriptionSync.SpinAsync(Timeout.InfiniteTimeSpan, _tokenSource.Token);

			if (_subscribed)
				return;

			if (_streaming is null)
				return;

			try
			{
				// Keeps one Subscribe rule per datatype id across all realtime alert metadata, so
				// two realtime alerts that depend on the same datatype lead to a single
				// subscription.
				var rules = AvailableDatatypeMetadata
					.Where(m => m.AlertType == AlertType.RealTime)
					.SelectMany(m => m.DependencyRules)
					.Where(d => d.RetrievalOptions == RetrievalOptions.Subscribe)
					.Distinct(new RuleComparerByDatatypeId())
					.ToList();

				if (!rules.Any())
					return;

				foreach (var rule in rules)
				{
					try
					{
						// Creates an instance of the rule's type only to read its DatatypeId. A
						// type with no parameterless constructor, or one that is not an
						// IMetadataProvider<IDatatypeMetadata>, throws, and the catch below logs
						// it.
						var datatypeId = ((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(rule.DatatypeType)).Metadata.DatatypeId;
						_log.Info($"Subscribing for {rule.DatatypeType.Name} data notifications...");

						var subId = await _streaming.SubscribeToDatatypeAsync(datatypeId,
							new DatatypeObserver(datatypeId, this), _tokenSource.Token);

						_log.Info($"Added subscription for {rule.DatatypeType.Name} with id {subId}");

						_subscriptions.Add(subId);
					}
					catch (Exception ex)
					{
						// A failed rule is only logged, and the other rules are still subscribed.
						_log.Warning($"Failed to subscribed for {rule.DatatypeType.Name} notifications: {ex}");
					}
				}

				// Counts as subscribed only when _subscriptions holds at least one id, so a run in
				// which every rule fails can be repeated later.
				_subscribed = _subscriptions.Any();
			}
			catch (Exception ex)
			{
				_log.Error($"An exception occurred in {nameof(SubscribeToDatatypesAsync)}: {ex}");
				_subscribed = false;
			}
		}

		private async Task LoadDatatypeStatesAsync(CancellationToken ct)
		{
			try
			{
				// Checked without the lock as a fast path, then checked again inside the lock in
				// case another caller finished meanwhile.
				if (_datatypesLoaded)
					return;

				using (await _datatypeLoadSync.SpinAsync(Timeout.InfiniteTimeSpan, _tokenSource.Token))
				{
					if (_datatypesLoaded)
						return;

					ValidateDataManagerDependency();

					// Null or empty metadata throws. The outer catch logs it as a warning and
					// leaves _datatypesLoaded false, so a later call tries again.
					if (!AvailableDatatypeMetadata
						    ?.Any() ?? true
					)
						throw new PluginNotReadyException("The analyzers have not been initialized yet");

					foreach (var metadata in AvailableDatatypeMetadata)
					{
						try
						{
							var storedDefaultState = await _analyticsDm.LoadDatatypeStateAsync(metadata.DatatypeId, ct);

							// A stored value that is not a defined DatatypeState stores the
							// metadata default if no row exists yet, then uses that default.
							if (!EnumValidator.IsValid(storedDefaultState))
							{
								await _analyticsDm.SaveIfNotFoundDatatypeStateAsync(metadata.DatatypeId, metadata.Name,
									metadata.Version, metadata.DefaultState, ct);

								storedDefaultState = metadata.DefaultState;
							}

							// Holds the per-datatype lock keyed by this id while writing
							// _datatypeStates.
							using (await _datatypeStatesAccess.AcquireAsync(metadata.DatatypeId, ct))
							{
								_datatypeStates[metadata.DatatypeId] = storedDefaultState;
							}

							// The event reports Disabled as the previous state for every datatype
							// loaded here.
							if (DatatypeStateChanged != null)
								await DatatypeStateChanged.SafeInvokeAsync(this,
									new DatatypeStateChangedEventArgs(metadata.DatatypeId, DatatypeState.Disabled, storedDefaultState));

							_log.Trace(metadata.DatatypeId, $"{nameof(LoadDatatypeStatesAsync)}: added with state {storedDefaultState}!");

							// Reset to false first, so it becomes true only once the default alert
							// has been registered; if registration throws, it stays false.
							_defaultsSubmitted[metadata.DatatypeId] = false;

							if (storedDefaultState == DatatypeState.Enabled)
							{
								// An enabled datatype gets a default alert for the default app,
								// covering ItemId.All, with the metadata's default parameters.
								await RegisterCustomAlertInMemoryAsync(
									new CustomAlertRequestData(_defaultAppId, metadata.DatatypeId, ItemId.All,
										metadata.DefaultAlertParameters),
									metadata,
									ct);
								//Mark this state as submitted to the analyzers
								_defaultsSubmitted[metadata.DatatypeId] = true;
							}
						}
						catch (Exception ex)
						{
							// One datatype's failure is logged and the loop goes on;
							// _datatypesLoaded is still set afterwards.
							const string Message = "Failed to load the datatype state.";
							_log.Error(metadata.DatatypeId, Message).Debug(metadata.DatatypeId, ex, Message);
						}
					}

					_datatypesLoaded = true;
				}
			}
			catch (Exception ex)
			{
				_log.Warning($"An exception occurred during {nameof(LoadDatatypeStatesAsync)}: {ex}");
			}
		}

		private async Task ApplyConfigurationProfiles(CancellationToken ct)
		{
			try
			{
				// Passes a five-minute timeout and the caller's token to the profile lock, not the
				// infinite timeout used by the other loaders.
				using (await _profilesSync.SpinAsync(TimeSpan.FromMinutes(5), ct))
				{
					if (_profilesApplied)
						return;

					var datatypeToStateCollection = await BuildDatatypeToStateCollectionAsync(ct)
						.ConfigureAwait(false);

					// Legacy profiles are applied to the same collection before the per-datatype
					// states below.
					await ApplyLegacyProfilesAsync(datatypeToStateCollection, ct)
						.ConfigureAwait(false);

					foreach (var (datatypeId, (state, appId, metadata)) in datatypeToStateCollection)
					{
						// For example, the default app id gives "Default Configuration Profile:",
						// and any other app id gives its ToString() followed by the same text.
						var prefix = (IsDefaultAppId(appId) ? "Default" : appId.ToString()) + " Configuration Profile:";
						var name = metadata.Name;

						try
						{
							if (IsDefaultAppId(appId))
							{
								// The default app's profile sets the datatype state directly with
								// the Admin role; other apps go through ApplyProfileAsync.
								await SetDatatypeStateInternalAsync(datatypeId, state, UserRole.Admin, ct)
									.ConfigureAwait(false);
							}
							else
							{
								await ApplyProfileAsync(datatypeId, state, appId, metadata, ct)
									.ConfigureAwait(false);
							}

							_log.Info($"{prefix} set the {name} datatype state to {state}");
						}
						catch (Exception ex)
						{
							_log.Error(ex, $"{prefix} setting the {name} datatype state to {state}");
						}
					}

					// Set even if some entries failed, since each failure was already logged
					// inside the loop.
					_profilesApplied = true;
				}
			}
			catch (Exception ex)
			{
				_log.Error(ex, "Applying Configuration Profiles");
			}
		}

		private async Task LoadCustomAlertsAsync(CancellationToken ct)
		{
			List<CustomAlertRequestData> requestsToRemove = new();

			// An expired request is removed from the store and not restored; a request for a
			// datatype that no alerter provides is skipped.
			bool IsInvalidRequest(CustomAlertRequestData r)
			{
				// A request whose Expires is now or earlier is queued for deletion and skipped.
				if (r.Expires <= DateTimeOffset.UtcNow)
				{
					_log.Trace(r.DatatypeId, $"Already expired request - the request with id {r.RequestId} will be removed from the database and not restored");
					requestsToRemove.Add(r);
					return true;
				}

				// A request for a datatype with no metadata is skipped but stays in the store.
				return GetMetadata(r.DatatypeId) == null;
			}

			try
			{
				if (_customAlertsLoaded)
					return;

				using (await _customAlertsSync.SpinAsync(Timeout.InfiniteTimeSpan, ct))
				{
					if (_customAlertsLoaded)
						return;

					ValidateDataManagerDependency();

					_log.Trace("LoadCustomAlertsAsync: Attempting to load collection requests");

					var requests = await _analyticsDm.LoadCustomAlertRequestsAsync(ct);

					// A null result and an empty result both count as nothing to restore and mark
					// the step done.
					if (requests?.Count() is 0 or null)
					{
						_log.Info("No custom alert requests to restore");
						_customAlertsLoaded = true;
						return;
					}

					//Create the requests
					foreach (var r in requests)
					{
						try
						{
							// This rebuilds the parameters of type from the stored 'PARAMETER_STRING', however
							//	if the string doesn't match the type, or the type changes, it will fail instead of
							//	silently trying to use it.

							if (IsInvalidRequest(r))
								continue;

							// Parameters are deserialized into the metadata's AlertParametersType;
							// text that does not fit that type throws, and only that request is
							// logged and skipped.
							var request = CustomAlertRequestData.Create(r.ClientAppId, r.DatatypeId, r.ItemId,
								(IAlertParameters)JsonConvert.DeserializeObject(r.ParametersString, GetMetadata(r.DatatypeId).AlertParametersType)!,
								r.RequestId, r.Received, r.Duration);

							// DoNotStore because the request was just read from the store.
							await RegisterCustomRealtimeAlertRequestInternalAsync(request, DatabaseBehavior.DoNotStore, ct);
						}
						catch (Exception ex)
						{
							_log.Error(ex, "Failed to restore a custom alert request");
						}
					}

					// Expired requests are deleted only after the restore loop ends; a failed
					// deletion is logged and the rest continue.
					foreach (var customAlertRequestData in requestsToRemove)
					{
						try
						{
							await _analyticsDm.RemoveCustomAlertRequestAsync(customAlertRequestData.RequestId, ct);
						}
						catch (Exception ex)
						{
							_log.Error(ex, "Failed to remove a custom alert request");
						}
					}

					_customAlertsLoaded = true;
				}
			}
			catch (Exception ex)
			{
				_log.Warning($"An exception occurred during {nameof(LoadCustomAlertsAsync)}: {ex}");
			}
		}

		private async void UnsubscribeFromDatatypes()
		{
			try
			{
				// Iterates over a copy because _subscriptions is changed inside the loop.
				var subs = new List<DatatypeSubscriptionId>(_subscriptions);

				foreach (var subscription in subs)
				{
					try
					{
						await _streaming.UnsubscribeFromDatatypeAsync(subscription, _tokenSource.Token);
						// Only ids that were unsubscribed are removed, so failed ones stay listed.
						_subscriptions.Remove(subscription);
					}
					catch (Exception ex)
					{
						_log.Warning($"Failed to unsubscribe from a subscription with id {subscription}: {ex}");
					}
				}

				if (_subscriptions.Any())
				{
					_log.Error("Some subscriptions were not removed!");
				}

				// Cleared even when some subscriptions remain.
				_subscribed = false;
			}
			catch (Exception ex)
			{
				_log.Error($"An exception occurred in {nameof(UnsubscribeFromDatatypes)}: {ex}");
			}
		}

		protected override IAnalysisManager GetAnalysisManager() => _analysisManager;

		#endregion

		#region IInitializationNotificationSupport

		/// <inheritdoc />
		public ValueTask<InitializationState> GetCurrentInitializationStateAsync()
			=> _notificationSupport.GetCurrentInitializationStateAsync();

		/// <inheritdoc />
		public event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

		private void OnBaseInitialized(object? s, InitializationStateEventArgs e)
		{
			// Forwards the event's current state to the overload below.
			OnBaseInitialized(e.CurrentState);
		}

		private async void OnBaseInitialized(InitializationState state)
		{
			try
			{
				if (_baseInitialized)
					return;

				// Any state other than Initialized leaves the flag false and returns, so a later
				// Initialized notification still runs the startup; once set, later calls return at
				// once.
				_baseInitialized = state == InitializationState.Initialized;

				if (!_baseInitialized)
					return;

				foreach (var metadata in AvailableDatatypeMetadata)
				{
				}

				// Subscribe to data notifications
				if (!_subscribed)
				{
					// Subscribing, loading states, restoring custom alerts and applying profiles
					// run in this order, each skipped if its flag is already set.
					await SubscribeToDatatypesAsync();
				}

				// Load the datatype states.
				if (!_datatypesLoaded)
				{
					await LoadDatatypeStatesAsync(_tokenSource.Token);
				}

				// Load any pending custom alerts
				if (!_customAlertsLoaded)
				{
					await LoadCustomAlertsAsync(_tokenSource.Token)
						.ConfigureAwait(false);
				}

				if (!_profilesApplied)
				{
					await ApplyConfigurationProfiles(_tokenSource.Token)
						.ConfigureAwait(false);
				}

				// Startup is signalled only when the support object reports its conditions met;
				// otherwise this call does not signal.
				if (_notificationSupport.InitializationConditionsMet())
				{
					_notificationSupport.SignalInitialization();
				}
			}
			catch (Exception ex)
			{
				_log.Error($"{nameof(OnBaseInitialized)}: {ex}");
			}
		}

		#endregion

		#region helper functions for linq acceleration

		/// <summary>
		/// Builds a predicate that is true for timestamps on any other date than the given one,
		/// compared via ToDateOnly.
		/// </summary>
		internal static Func<DateTimeOffset, bool> IsNotOnDate(DateOnly date) => d => d.ToDateOnly() != date;

		/// <summary>
		/// Any item that is not an ICollectionDatatypeItem is named "IAnalysisDatatypeItem",
		/// without checking that it implements that interface.
		/// </summary>
		internal static string GetDatatypeItemTypeName(IDatatypeItem item)
			=> item is ICollectionDatatypeItem ? "ICollectionDatatypeItem" : "IAnalysisDatatypeItem";

		#endregion
	}
}
