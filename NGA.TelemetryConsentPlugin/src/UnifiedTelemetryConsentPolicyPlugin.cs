/*
 * Applies a telemetry consent value from a machine policy registry key to a separately located
 * telemetry consent plugin. On start it subscribes to a watcher on that key. On a background task
 * it finds the consent plugin, subscribes to its condition changes and runs the condition handler
 * once. When that plugin reports running, or the watcher fires, RetrieveConsentAsync reads the
 * policy value, forwards 0 or 1 as false or true, and then deletes the value. Stopping
 * unsubscribes from the watcher, and disposing also disposes it.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using NGA.Manager.Interfaces;

namespace NGA.TelemetryConsentPlugin
{
    /// <summary>
    /// The id and version here repeat the PluginId and PluginVersion constants, and
    /// GetAgentPluginInfo reports the constants, so both must be changed together.
    /// </summary>
    [Plugin("{54C0A542-D1D5-4E66-9E74-D2E335619A8A}", "Unified Telemetry Consent Policy Plugin", PluginOrderGroupType.Optional, Version = "1.0.0")]
    [Descriptor(Description = "System level Unified Telemetry Consent Policy Plugin")]
    [Publisher(Name = "Example Vendor", Website = "https://vendor.example", Support = "Contact DCF Team.")]
    [PluginRequires(Id = "{3B0E026C-40B7-4914-9067-42BEDCE5609F}")]
    public class UnifiedTelemetryConsentPolicyPlugin : IAgentPlugin, IDisposable
    {
        #region Constants
        /// <summary>
        /// Used as the log id by the single-argument constructor.
        /// </summary>
        private const string LogId = "UniTelConsPolPgn";
        private const string PluginName = "Unified Telemetry Consent Policy Plugin";
        private const string PluginVersion = "1.0.0";
        private const string PluginId = "{54C0A542-D1D5-4E66-9E74-D2E335619A8A}";
        private const string PluginDescription = "System level Unified Telemetry Consent Policy Plugin";

        private const string PublisherCompany = "Example Vendor";
        private const string PublisherWebsite = "https://vendor.example";
        private const string PublisherSupport = "Contact DCF Team.";
        /// <summary>
        /// The path is relative to the local machine hive. It is used as-is for reads and deletes,
        /// and joined to the hive name for the watcher.
        /// </summary>
        private const string UnifiedTelemetryConsentPolicyPath = "SOFTWARE\\Policies\\Torritix\\Telemetry";
        private const string UnifiedTelemetryConsentPolicyValue = "TelemetryConsent";
        #endregion

        /// <summary>
        /// Set by the first OnStopPlugin call so that later calls return early.
        /// </summary>
        private bool _pluginStopped;
        /// <summary>
        /// Found lazily through the plugin manager, and may be assigned from background tasks.
        /// While it is null, RetrieveConsentAsync logs an error and does nothing.
        /// </summary>
        private ITelemetryConsent? _telemetryConsent;
        private readonly IAgent _agent;
        private readonly ILog _log;
        private bool _disposed;
        /// <summary>
        /// Created in the constructor, subscribed and started in OnStartPlugin, and disposed in
        /// Dispose.
        /// </summary>
        private IRegistryWatcher _registryWatcher;

        /// <summary>
        /// The setter writes only when the value changes, which has the same result as an
        /// unconditional write.
        /// </summary>
        private bool PluginStopped
        {
            get => _pluginStopped;

            set
            {
                if (value != _pluginStopped)
                {
                    _pluginStopped = value;
                }
            }
        }

        #region Constructor

        /// <summary>
        /// Default constructor that uses the default logId for internal logging
        /// </summary>
        /// <param name="agent">core agent from DCF</param>
        public UnifiedTelemetryConsentPolicyPlugin(IAgent agent) : this(agent, LogId)
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body. The constructor reads the hive name
        /// from RegistryWrapper.LocalMachine directly rather than through this field.
        /// </summary>
        private readonly IRegistryLocalMachine _registryWrapper = RegistryWrapper.LocalMachine;

        /// <summary>
        /// Define the constructor with specific logId for internal logging
        /// </summary>
        /// <param name="agent">core agent from DCF</param>
        /// <param name="logId">log id for logging</param>
        public UnifiedTelemetryConsentPolicyPlugin(IAgent agent, string logId)
        {
            _agent = agent;
            _log = agent.CreateLogger(logId, typeof(UnifiedTelemetryConsentPolicyPlugin));
            // Watches the full path, the hive name joined by a backslash to the policy path, while
            // reads use the relative path through the local machine wrapper.
            _registryWatcher = new RegistryWatcherWrapper(System.IO.Path.Combine(RegistryWrapper.LocalMachine.Hive, UnifiedTelemetryConsentPolicyPath));
        }
        #endregion

        /// <summary>
        /// Returns without changes on cancellation, a missing consent plugin, a missing key, a
        /// missing value or a value other than 0 or 1. For example, 1 sends true and 0 sends false,
        /// after which the value is deleted. A value of 2 is logged as invalid and left in the
        /// registry. If the update throws, the delete is skipped and the value remains for the next
        /// trigger.
        /// </summary>
        private async Task RetrieveConsentAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            _log.Info($"{nameof(RetrieveConsentAsync)} started");
            if (_telemetryConsent is null)
            {
                _log.Error($"{nameof(RetrieveConsentAsync)} - _telemetryConsent is null");
                return;
            }

            if (_registryWrapper.SubKeyExists(UnifiedTelemetryConsentPolicyPath))
            {
                // Int32.MinValue is the default returned when the value is absent, so a stored
                // Int32.MinValue is treated as absent too.
                var userTelemetryConsent = _registryWrapper.GetRegKeyInt(UnifiedTelemetryConsentPolicyPath, UnifiedTelemetryConsentPolicyValue, Int32.MinValue);
                if (userTelemetryConsent == Int32.MinValue)
                {
                    return;
                }

                _log.Info($"{nameof(RetrieveConsentAsync)} The user telemetry consent value from the registry: {userTelemetryConsent}");
                // Invalid values are not deleted, so every later trigger reads and logs them
                // again.
                if (userTelemetryConsent != 0 && userTelemetryConsent != 1)
                {
                    _log.Info($"{nameof(RetrieveConsentAsync)} Invalid value found in the registry");
                    return;
                }

                await _telemetryConsent.UpdateTelemetryConsentAsync(userTelemetryConsent == 1, cancellationToken).ConfigureAwait(false);
                // Deleting the value changes the watched key, which can raise the watcher again.
                // The next read then gets the sentinel and returns.
                _registryWrapper.DeleteValue(UnifiedTelemetryConsentPolicyPath, UnifiedTelemetryConsentPolicyValue, true);
            }
        }

        /// <summary>
        /// Applies the policy consent value once the telemetry consent plugin is running
        /// </summary>
        /// <param name="sender">a reference to the object that triggered this event</param>
        /// <param name="e"><see cref="EventArgs"/>event arguments - ignored</param>
        private void TelemetryPluginConditionChangeHandler(object? sender, EventArgs e)
        {
            // Runs on the thread pool so whoever raises the condition change is not blocked. The
            // task is not awaited here.
            Task.Run(async () =>
            {
                if (_telemetryConsent is null)
                {
                    // If the earlier lookup found nothing, each later call repeats it.
                    _telemetryConsent = await _agent.PluginManager.FindPluginByTypeAsync<ITelemetryConsent>(PluginResolution.None).ConfigureAwait(false);
                }

                if (_telemetryConsent is IFrameworkPluginConditionNotification conditionNotification)
                {
                    var condition = await conditionNotification.CurrentConditionAsync().ConfigureAwait(false);
                    // Only a running condition leads to a consent update. Error and any other
                    // conditions are ignored.
                    if (!(condition is PluginErrorCondition))
                    {
                        if (condition is PluginRunningCondition)
                        {
                            await RetrieveConsentAsync().ConfigureAwait(false);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// <see cref="IAgentPlugin.GetAgentPluginInfo"/>
        /// </summary>
        /// <returns><see cref="AgentPluginInfo"/> with the plugin's metadata</returns>
        public AgentPluginInfo GetAgentPluginInfo() => new()
        {
            PluginName = PluginName,
            PluginGuid = Guid.Parse(PluginId),
            PluginVersion = PluginVersion,
            PluginApiVersion = PluginVersion,
            PluginDescription = PluginDescription
        };

        /// <summary>
        /// <see cref="IAgentPlugin.OnStartPlugin"/>
        /// </summary>
        public void OnStartPlugin()
        {
            // Subscribing before Start means a change raised right after starting still reaches
            // the handler.
            _registryWatcher.Changed += OnWatcherChangedEvent;
            _registryWatcher.Start();
            _log.Info($"{nameof(OnStartPlugin)} started");

            // OnStartPlugin returns before the consent plugin lookup finishes.
            Task.Run(async () =>
            {
                if (_telemetryConsent is null)
                {
                    _telemetryConsent = await _agent.PluginManager.FindPluginByTypeAsync<ITelemetryConsent>(PluginResolution.None).ConfigureAwait(false);
                }

                if (_telemetryConsent is IFrameworkPluginConditionNotification conditionNotification)
                {
                    // Subscribing first and then calling the handler directly applies the policy
                    // even if the consent plugin was already running before the subscription.
                    conditionNotification.PluginConditionChangeHandler += TelemetryPluginConditionChangeHandler;
                }
                // Runs even when no plugin was found or it has no condition notification. In that
                // case the handler repeats the lookup and then returns without applying anything.
                TelemetryPluginConditionChangeHandler(null, EventArgs.Empty);
            });
        }

        /// <summary>
        /// <see cref="IAgentPlugin.OnStopPlugin"/>
        /// </summary>
        public void OnStopPlugin()
        {
            _log.Info($"{nameof(OnStopPlugin)} started");
            if (PluginStopped)
            {
                _log.Info($"{nameof(OnStopPlugin)} PluginStopped is already set, returning");
                return;
            }

            // Only the subscription is removed here. The watcher itself is disposed only in
            // Dispose.
            _registryWatcher.Changed -= OnWatcherChangedEvent;
            PluginStopped = true;
        }

        private void OnWatcherChangedEvent(object? sender, EventArgs e)
        {
            // The task is not awaited, so the event returns as soon as RetrieveConsentAsync
            // reaches its first incomplete await.
            RetrieveConsentAsync().ConfigureAwait(false);
        }

        #region IDisposable

        /// <summary>
        /// Cleans up the event handler
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <see cref="Dispose()"/>
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the watcher is disposed at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The handler is detached before the watcher is disposed.
                _registryWatcher.Changed -= OnWatcherChangedEvent;
                _registryWatcher.Dispose();
            }
            _disposed = true;
        }
        #endregion
    }
}
