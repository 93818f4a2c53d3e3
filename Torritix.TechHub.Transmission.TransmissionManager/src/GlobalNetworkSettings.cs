using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using NGA.Manager.Interfaces;
using Newtonsoft.Json;

namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// Represents global network settings used for transmitting information over the Internet.
    /// </summary>
    internal class GlobalNetworkSettings : NetworkSettings, IDisposable
    {
        private const string UserDefinedProxySettingsKey = "UserDefinedProxySettings";
        private readonly INetworkHelper _networkHelper;
        private readonly ITelemetryConsent _telemetryConsent;
        private readonly IDtpLog _logger;
        private readonly IPersistentStore _persistentStore;
        private readonly IAgent _agent;
        private readonly IConfigurationManager _configurationManager;
        /// <summary>
        /// One lock covers _webProxy and _userDefinedProxySettings. Every write to them happens
        /// under the write lock, and WebProxy reads under the read lock. The lock is not recursive,
        /// so no method that already holds it may call RefreshProxy or the other public setters.
        /// </summary>
        private readonly ReaderWriterLockSlim _userDefinedProxySettingsLock = new();
        private readonly SecureStringJsonConverter _secureStringJsonConverter = new();
        private NetworkTrafficRules _allowedNetworkTraffic;
        private WebProxyWatcher _webProxyWatcher;
        private WebProxyProxy _webProxy;
        private NetworkProxySettings _userDefinedProxySettings;
        private bool _initialized;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalNetworkSettings"/> class.
        /// </summary>
        /// <param name="networkHelper">Network info</param>
        /// <param name="telemetryConsent">Telemetry consent</param>
        /// <param name="persistentStore">PersistentStore instance</param>
        /// <param name="logger">Logger for the agent</param>
        /// <param name="agent">the Agent</param>
        /// <param name="configurationManager">Configuration Manager.</param>
        public GlobalNetworkSettings(INetworkHelper networkHelper, ITelemetryConsent telemetryConsent, IPersistentStore persistentStore, IDtpLog logger, IAgent agent, IConfigurationManager configurationManager)
        {
            _networkHelper = networkHelper;
            _telemetryConsent = telemetryConsent;
            _logger = logger;
            _persistentStore = persistentStore;
            _agent = agent;
            _configurationManager = configurationManager;
        }

        /// <inheritdoc />
        public override NetworkTrafficRules AllowedNetworkTraffic => _allowedNetworkTraffic;

        /// <inheritdoc />
        public override IWebProxy WebProxy
        {
            get
            {
                _userDefinedProxySettingsLock.EnterReadLock();
                try
                {
                    return _webProxy;
                }
                finally
                {
                    _userDefinedProxySettingsLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Listens to changes to WebProxy and updates GlobalNetworkSettings accordingly.
        /// </summary>
        public virtual async Task InitializeAsync(CancellationToken ct = default)
        {
            // This flag is only set at the end, so a call that throws part-way can be repeated. A
            // repeat would add the consent handler a second time.
            if (_initialized)
            {
                return; // ignore all calls after the first one.
            }

            _telemetryConsent.TelemetryConsentChanged += TelemetryConsentChanged;
            // The saved proxy is restored before the watcher starts, so the first proxy comes from
            // the user's settings if they exist. Otherwise it comes from system detection.
            LoadUserDefinedProxySettings();
            await SetAllowedNetworkTrafficAsync(ct).ConfigureAwait(false);
            _webProxyWatcher = CreateProxyWatcher();
            _webProxyWatcher.WebProxyChanged += WebProxyChanged;
            _webProxyWatcher.Initialize();
            // WebProxyChanged ignores events until this flag is set, including any that Initialize
            // raises.
            _initialized = true;
        }

        /// <summary>
        /// <para>Re-poll's the system to see if there is a proxy.</para>
        /// <para>This should be called when there is a change to the proxy settings.</para>
        /// <para>Internally, it will call the TechHub SDK and retrieve the data using the same method
        /// used by Core Services.</para>
        /// </summary>
        public virtual void RefreshProxy()
        {
            _userDefinedProxySettingsLock.EnterWriteLock();
            try
            {
                InternalRefreshProxy();
            }
            finally
            {
                _userDefinedProxySettingsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Method to update the proxy settings in the <see cref="WebProxy"/>.
        /// </summary>
        /// <param name="proxySettings">The <see cref="NetworkProxySettings"/> value.</param>
        /// <exception cref="ArgumentNullException">The exception is thrown if the proxySettings parameter is null.</exception>
        public void SaveAndUpdateProxySettings(NetworkProxySettings proxySettings)
        {
            _userDefinedProxySettingsLock.EnterWriteLock();
            try
            {
                if (proxySettings is not null)
                {
                    ConstructProxyUri(proxySettings.Host, proxySettings.Port);
                }

                SaveUserDefinedProxyData(proxySettings);
                InternalRefreshProxy();
            }
            finally
            {
                _userDefinedProxySettingsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Resets the web proxy settings and resume the automatic proxy detection.
        /// </summary>
        /// <remarks>
        /// This function is intended to be called by http proxy page through IPC.
        /// </remarks>
        public void ResetProxySettings()
        {
            _userDefinedProxySettingsLock.EnterWriteLock();
            try
            {
                // Delete proxy settings in the persistent store
                if (_persistentStore.ContainsKey(UserDefinedProxySettingsKey))
                {
                    _persistentStore.Remove(UserDefinedProxySettingsKey);
                    _logger.Info("Proxy data deleted from the persistent store.");
                }
                else
                {
                    _logger.Trace("No proxy data found in persistent store. Skipping.");
                }

                _userDefinedProxySettings = null;

                // Resume the automatic proxy detection.
                InternalRefreshProxy();

                _logger.Info("Proxy settings reset successful");
            }
            finally
            {
                _userDefinedProxySettingsLock.ExitWriteLock();
            }
        }

        internal virtual WebProxyWatcher CreateProxyWatcher()
        {
            // Let's make sure initialization triggers events.
            return new WebProxyWatcher(_agent, _configurationManager, _logger);
        }

        /// <summary>
        /// Callers must hold the write lock. A null or whitespace host, an unparsable host, or a
        /// port that conflicts with the one in the host throws ArgumentException. When that
        /// happens, _webProxy keeps its previous target.
        /// </summary>
        private IWebProxy UpdateProxySettings()
        {
            if (_userDefinedProxySettings is null)
            {
                throw new ArgumentNullException(nameof(_userDefinedProxySettings));
            }

            // Create a URI from the input
            var proxyUri = ConstructProxyUri(_userDefinedProxySettings.Host, _userDefinedProxySettings.Port);

            // Create a WebProxy with the specified host.
            if (_webProxy is null)
            {
                // Later calls reuse the same wrapper through SetWebProxy. Anything that got the
                // WebProxy object earlier therefore sees the change without fetching it again.
                _webProxy = new WebProxyProxy(new System.Net.WebProxy(proxyUri));
            }
            else
            {
                _webProxy.SetWebProxy(new System.Net.WebProxy(proxyUri));
            }

            // If a username is specified, then we need to set the credential.
            if (!string.IsNullOrEmpty(_userDefinedProxySettings.Username))
            {
                // When there is no username, no credential is set here. The wrapper forwards
                // credentials to its inner proxy, and the new WebProxy set above holds none.
                _webProxy.Credentials = new NetworkCredential(_userDefinedProxySettings.Username, _userDefinedProxySettings.Password, _userDefinedProxySettings.Domain);
            }

            _logger.Info($"New Proxy settings updated: {proxyUri}");
            return _webProxy;
        }

        private void LoadUserDefinedProxySettings()
        {
            _userDefinedProxySettingsLock.EnterWriteLock();
            try
            {
                RestoreUserDefinedProxySettings();
                InternalRefreshProxy();
            }
            finally
            {
                _userDefinedProxySettingsLock.ExitWriteLock();
            }
        }

        private async Task SetAllowedNetworkTrafficAsync(CancellationToken ct = default)
        {
            ct.ThrowIfCancellationRequested();

            // Consent defaults to false, so a failure to read it blocks all traffic.
            bool consent = false;

            try
            {
                consent = await _telemetryConsent.GetTelemetryConsentAsync().ConfigureAwait(false);
            }
            catch (GetTelemetryConsentException ex)
            {
                _logger.Error(ex, "Failed to get telemetry consent.");
            }

            // Between construction and the first completed call, _allowedNetworkTraffic holds the
            // enum's default value. This field is written without the lock.
            _allowedNetworkTraffic = consent ? NetworkTrafficRules.All : NetworkTrafficRules.None;
        }

        private void TelemetryConsentChanged(object sender, EventArgs e)
        {
            // The handler returns at once and the consent is read in the background. An exception
            // other than GetTelemetryConsentException is not observed.
            _ = Task.Run(async () =>
            {
                await SetAllowedNetworkTrafficAsync().ConfigureAwait(false);
            });
        }

        private static Uri ConstructProxyUri(string proxyHost, int? proxyPort)
        {
            if (string.IsNullOrWhiteSpace(proxyHost))
            {
                throw new ArgumentException("ProxyHost is required.", nameof(proxyHost));
            }

            // Check if the host is just the host (without scheme and port)
            if (Uri.TryCreate(proxyHost, UriKind.Absolute, out var uri) || Uri.TryCreate($"{Uri.UriSchemeHttp}://{proxyHost}", UriKind.Absolute, out uri))
            {
                if (uri.IsDefaultPort && proxyPort.HasValue)
                {
                    return new Uri($"{uri.Scheme}://{uri.Host}:{proxyPort.Value}");
                }
                else if (!uri.IsDefaultPort && proxyPort.HasValue && uri.Port != proxyPort.Value)
                {
                    throw new ArgumentException("Conflicting port information provided in proxyHost and proxyPort.");
                }

                // The scheme, port or path in the host string is kept as written.
                return uri;
            }

            // A host that cannot be parsed, even with the http scheme in front, ends up here.
            throw new ArgumentException("Invalid host : " + proxyHost);
        }

        /// <summary>
        /// Callers must hold the write lock. User-defined settings take precedence over system
        /// detection.
        /// </summary>
        private void InternalRefreshProxy()
        {
            _logger.Info("Refreshing the proxy settings.");

            if (_userDefinedProxySettings is not null)
            {
                UpdateProxySettings();
                return;
            }

            IWebProxy currentProxy;
            try
            {
                currentProxy = _networkHelper.GetWebProxy();
            }
            catch (UriFormatException ex)
            {
                _logger.Error(ex, "Unable to parse the proxy address.");
                // An empty WebProxy has no address, so a proxy that cannot be read means direct
                // connections.
                currentProxy = new System.Net.WebProxy();
            }
            catch (Win32Exception ex)
            {
                // Win32Exception is thrown when something goes wrong during a call into the registry 
                // (which can be caused by Group Policy) to obtain proxy settings.
                _logger.Error(ex, "Unable to retrieve the proxy configuration.");
                currentProxy = new System.Net.WebProxy();
            }

            if (_webProxy is null)
            {
                _webProxy = new WebProxyProxy(currentProxy);
            }
            else
            {
                // Ensure we update the existing WebProxy instead of replacing.
                _webProxy.SetWebProxy(currentProxy);
            }
        }

        /// <summary>
        /// The new settings are persisted before they are applied. The caller checks them with
        /// ConstructProxyUri before they are saved.
        /// </summary>
        private void SaveUserDefinedProxyData(NetworkProxySettings proxySettings)
        {
            // Handling proxy settings
            string serializedObject = JsonConvert.SerializeObject(proxySettings, _secureStringJsonConverter);

            if (_persistentStore.ContainsKey(UserDefinedProxySettingsKey))
            {
                // This call will remove the key, even if it's empty or was previously saved as an empty string.
                _persistentStore.Remove(UserDefinedProxySettingsKey);
            }

            _persistentStore.SetValue(UserDefinedProxySettingsKey, serializedObject);
            _logger.Info("Proxy data Saved in the persistent store.");
            _userDefinedProxySettings = proxySettings;
        }

        private void RestoreUserDefinedProxySettings()
        {
            // An empty or malformed stored value is removed, so later startups fall back to system
            // detection instead of failing each time.
            if (!_persistentStore.ContainsKey(UserDefinedProxySettingsKey))
            {
                _logger.Info("Proxy data does not exists in the persistent store.");
                return;
            }

            string serializedString = _persistentStore.GetValue<string>(UserDefinedProxySettingsKey);
            if (string.IsNullOrEmpty(serializedString))
            {
                _logger.Warning("Proxy data has empty value in persistent store. Purging value from persistent store.");
                _persistentStore.Remove(UserDefinedProxySettingsKey);
                return;
            }

            try
            {
                // Deserializing the JSON "null" gives null here. In that case automatic detection
                // is used.
                _userDefinedProxySettings = JsonConvert.DeserializeObject<NetworkProxySettings>(serializedString, _secureStringJsonConverter);
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, "Proxy data has malformed value in persistent store. Purging value from persistent store.");
                _persistentStore.Remove(UserDefinedProxySettingsKey);
                return;
            }

            if (_userDefinedProxySettings is not null)
            {
                _logger.Info("Proxy Data retreived from the persistent store");
            }
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
            // The lock is disposed, so any later call that takes the lock throws
            // ObjectDisposedException.
            if (_disposed)
            {
                return; // ignore all calls after the first one.
            }

            if (_webProxyWatcher is not null)
            {
                _webProxyWatcher.WebProxyChanged -= WebProxyChanged;
                _webProxyWatcher.Dispose();
            }

            _telemetryConsent.TelemetryConsentChanged -= TelemetryConsentChanged;
            _userDefinedProxySettingsLock.Dispose();
            _disposed = true;
        }

        private void WebProxyChanged(object sender, WebProxyChangedEventArgs e)
        {
            if (_initialized)
            {
                // This takes the write lock on the watcher's thread.
                RefreshProxy();
            }
        }
    }
}
