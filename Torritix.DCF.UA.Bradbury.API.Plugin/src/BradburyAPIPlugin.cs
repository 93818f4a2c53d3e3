/*
 * Exposes the IBradburyAPIs surface as an agent plugin by forwarding each update call to the
 * static BradburyOperations class and re-raising its events with this plugin as the sender. The
 * constructor wires those event bridges. It also starts a background task that polls the plugin
 * manager every 500 ms until an IPlatinumClientSdk appears, initializes it, and then sets
 * _WaitForDTMInRunningCondition. Telemetry and proxy-change events each run on their own task that
 * waits on that gate before touching the SDK, so they can arrive before the SDK exists and are
 * handled once it is ready. OnStopPlugin detaches handlers and cancels the shared token source
 * those tasks use.
 */
using Torritix.Obviria.FrameworkCore.Threading;
using Torritix.Obviria.Logger;
using Torritix.Obviria.Utility.Extensions;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Obviria.Protection;
using Torritix.DCF.UA.Bradbury.API.Interfaces;
using Torritix.DCF.UA.Bradbury.API.Models;
using Torritix.DCF.UA.Bradbury.API.Plugin.Proxy;
using Torritix.DTM.Client.Platinum;
using Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.DCF.UA.Bradbury.API.Plugin
{
    /// <summary>
    /// PluginRequires names a dependency by id, and PublishedInterface declares IBradburyAPIs as
    /// the interface this class publishes to the framework.
    /// </summary>
    [Publisher(Name = PUBLISHER_COMPANY, Support = "Torritix support", Website = "https://www.torritix.com/")]
    [Plugin(PLUGIN_ID, PLUGIN_NAME, Description = PLUGIN_DESCRIPTION)]
    [PluginRequires(Id = "{42634013-56b7-49ee-a4d6-15f8b83185bb}")]
    [PublishedInterface(typeof(IBradburyAPIs))]
    public class BradburyAPIPlugin : IBradburyAPIs
    {
        /// <summary>
        /// Backing delegate for RaiseProgressChangedEvent. Add, remove and invoke all take
        /// _ProgressEventLock, so a subscriber change never interleaves with a raise.
        /// </summary>
        private event EventHandler<OperationProgressChangedEventArgs> _RaiseProgressChangedEvent;
        /// <summary>
        /// Backing delegate for TelemetryEvent; its add and remove take _TelemetryEventLock.
        /// </summary>
        private event EventHandler<TelemetryEvent> _TelemetryEvent;
        private readonly object _ProgressEventLock = new object();

        private readonly object _TelemetryEventLock = new object();
        /// <summary>
        /// The one token source behind every background telemetry and proxy task. OnStopPlugin
        /// cancels and disposes it, which ends pending gate waits and SDK calls.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Refreshed from cancellationTokenSource.Token at the start of each event task. Until then
        /// it holds the default token, which can never be cancelled.
        /// </summary>
        CancellationToken cancellationToken;
        /// <summary>
        /// Gate that starts unset and is set only after the SDK has been found and initialized.
        /// Event tasks await it before any SDK call.
        /// </summary>
        private readonly ManualResetEventAsync _WaitForDTMInRunningCondition = new ManualResetEventAsync(false);

        static readonly ILog _Logger = LogManager.GetLogger(typeof(BradburyAPIPlugin));

        /// <summary>
        /// Stays null until the background discovery loop finds the SDK plugin.
        /// </summary>
        private IPlatinumClientSdk _platinumClientSdk;
        private readonly IAgent _agent;
        /// <summary>
        /// Returns at once while SDK discovery runs on the thread pool, then subscribes to the
        /// static BradburyOperations events that this class re-raises.
        /// </summary>
        public BradburyAPIPlugin(IAgent agent)
        {
            _agent = agent;
            var bradburySubAgentLogger = BradburySubAgentLogger.Default();

            // Not awaited. InitializePlatinumSDK catches every exception itself, so no fault
            // escapes through the discarded task.
            Task.Run(async () =>
            {
                await InitializePlatinumSDK().ConfigureAwait(false);
            }).ConfigureAwait(false);

            //Logging that the Plugin is constructed
            agent.CreateLog(PLUGIN_NAME, this.GetType()).Info("BradburyAPIPlugin - Constructed");
            // These are static events, so each subscription keeps this instance reachable from
            // BradburyOperations until it is removed.
            BradburyOperations.RaiseProgressChangedEventProxy += BradburyOperations_RaiseProgressChangedEvent;
            BradburyOperations.CatalogChangedEventProxy += BradburyOperations_CatalogChangedEventHandler;
            BradburyOperations.SelfUpdateNotificationEventProxy += BradburyOperation_SelfUpdateNotificationInfoEventHandler;
            BradburyOperations.TelemetryEventProxy += BradburyOperations_TelemetryEvents;
            BradburyOperations.UserActivityStatusEvent += BradburyOperation_GetUserActivityStatusEventHandler;
            BradburyOperations.ProxyChangedEvent += BradburyOperations_ProxyChangedEventHandler;

        }

        #region Events

        /// <summary>
        /// Explicit accessors so that subscription changes share _ProgressEventLock with the relay
        /// in BradburyOperations_RaiseProgressChangedEvent.
        /// </summary>
        public event EventHandler<OperationProgressChangedEventArgs> RaiseProgressChangedEvent
        {
            add
            {
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEvent += value;
                }
            }

            remove
            {
                lock (_ProgressEventLock)
                {
                    _RaiseProgressChangedEvent -= value;
                }
            }

        }
        public event EventHandler<TelemetryEvent> TelemetryEvent
        {
            add
            {
                lock (_TelemetryEventLock)
                {
                    _TelemetryEvent += value;
                }
            }

            remove
            {
                lock (_TelemetryEventLock)
                {
                    _TelemetryEvent -= value;
                }
            }

        }
        /// <summary>
        /// Raises under the same lock as add and remove, so the handler list cannot change
        /// mid-raise. A slow subscriber holds up subscription changes for that time.
        /// </summary>
        private void BradburyOperations_RaiseProgressChangedEvent(object sender, OperationProgressChangedEventArgs e)
        {
            lock (_ProgressEventLock)
            {
                _RaiseProgressChangedEvent?.Invoke(this, e);
            }
        }

        public event EventHandler CatalogChangedEvent;
        /// <summary>
        /// Re-raises with this plugin as the sender. The null-conditional call reads the field
        /// once, so an unsubscribe racing with it cannot cause a null invocation.
        /// </summary>
        private void BradburyOperations_CatalogChangedEventHandler(object sender, EventArgs e)
        {
            CatalogChangedEvent?.Invoke(this, e);
        }

        public event EventHandler<SelfUpdateNotificationInfo> SelfUpdateNotification;
        private void BradburyOperation_SelfUpdateNotificationInfoEventHandler(object sender, SelfUpdateNotificationInfo e)
        {
            SelfUpdateNotification?.Invoke(this, e);
        }

        public event EventHandler<UserActivityEventInfo> UserActivityStatusEvent;
        private void BradburyOperation_GetUserActivityStatusEventHandler(object sender, UserActivityEventInfo e)
        {
            UserActivityStatusEvent?.Invoke(this, e);
        }

        #endregion

        #region Telemetry
        /// <summary>
        /// Polls the plugin manager every 500 ms with no limit on attempts until an
        /// IPlatinumClientSdk is found. It then subscribes to status updates, initializes the SDK
        /// with EnforceUnifiedConsent set, and opens the gate. If any step throws, the error is
        /// logged and the gate stays unset, so event tasks do not get past their wait.
        /// </summary>
        private async Task InitializePlatinumSDK()
        {
            try
            {
                _Logger.Info("Searching for DTM SDK IPlatinumClientSdk");
                this._platinumClientSdk = _agent.PluginManager.FindPluginByType(typeof(IPlatinumClientSdk), PluginResolution.None) as IPlatinumClientSdk;

                if (this._platinumClientSdk == null)
                {
                    _Logger.Info("Couldn't find the plugin IPlatinumClientSdk");
                }

                while (this._platinumClientSdk == null)
                {
                    await Task.Delay(500).ConfigureAwait(false);
                    this._platinumClientSdk = _agent.PluginManager.FindPluginByType(typeof(IPlatinumClientSdk), PluginResolution.None) as IPlatinumClientSdk;
                }
                _Logger.Info("DTM SDK IPlatinumClientSdk found successfully");
                // Subscribed before InitializeAsync, so status updates raised from initialization
                // onward are logged.
                _platinumClientSdk.TransmissionStatusUpdated += PlatinumClientSdk_TransmissionStatusUpdated;

                _Logger.Info("Initializing PlatinumClientSDK");
                var initOptions = new InitializationOptions { EnforceUnifiedConsent = true };
                // The app id is parsed from Bradbury_DTM_APP_ID by the Guid constructor; a
                // malformed value throws here and ends up in the catch.
                await _platinumClientSdk.InitializeAsync(new ClientAppId(new Guid(Bradbury_DTM_APP_ID)), initOptions, cancellationToken)
                    .ConfigureAwait(false);
                _Logger.Info("PlatinumClientSDK initialized successfully");

                _Logger.Info("Moving _WaitForDTMInRunningCondition to Set condition");
                // Releases the event tasks waiting on the gate; the SDK field is already assigned
                // by this point.
                _WaitForDTMInRunningCondition.Set();

            }
            catch (Exception ex)
            {
                _Logger.Error("Error while checking Platinum CRH condition: ", ex);
            }
        }

        private const string Bradbury_DTM_APP_ID = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Does its work on a thread-pool task, so the code raising the event in BradburyOperations
        /// is not blocked while the SDK is still being found or initialized.
        /// </summary>
        private void BradburyOperations_TelemetryEvents(object sender, TelemetryEvent telemetryEvent)
        {
            Task.Run(async () =>
            {
                try
                {
                    _Logger.Info("Telemetry event: " + telemetryEvent?.EventTag + " forwarded from proxy to plugin");

                    cancellationToken = cancellationTokenSource.Token;

                    _Logger.Info("Waiting for _WaitForDTMInRunningCondition to be in Set status if not already in Set state");

                    // A false result from the gate ends the task without sending the event or
                    // logging a reason.
                    if (false == await _WaitForDTMInRunningCondition.EventAsync(cancellationToken))
                    {

                        return;

                    }

                    _Logger.Info("_WaitForDTMInRunningCondition status is Set.");

                    _Logger.Debug($"Triggering the telemetry event with tag: {telemetryEvent?.EventTag}, IsRequired: {telemetryEvent?.IsRequired}");

                    // IsRequired true maps to SendNow and false to DoNotSend, and every event is
                    // classified Diagnostic. A null telemetryEvent throws here and is logged by
                    // the general catch.
                    var transmissionId = await _platinumClientSdk.LogEventAsync(telemetryEvent.EventTag, telemetryEvent.EventInfo, DataClassificationId.Diagnostic, telemetryEvent.IsRequired ? Torritix.DTM.Common.TransmissionOptions.SendNow : Torritix.DTM.Common.TransmissionOptions.DoNotSend, cancellationToken)
                        .ConfigureAwait(false);

                    _Logger.Info($"Transmission ID {transmissionId}");


                    // The status is read before subscribing, so the logged state is a one-time
                    // snapshot; later changes are logged by
                    // PlatinumClientSdk_TransmissionStatusUpdated.
                    var status = await _platinumClientSdk.GetTransmissionStatusAsync(transmissionId, cancellationToken)
                        .ConfigureAwait(false);

                    await _platinumClientSdk.SubscribeToTransmissionUpdatesAsync(transmissionId, cancellationToken)
                        .ConfigureAwait(false);

                    _Logger.Info($"Transmission Status {status.State}");


                }
                catch (OperationCanceledException opSDKExc)
                {
                    // Cancellation, such as from OnStopPlugin, is logged at Info like any other
                    // failure and is not rethrown.
                    _Logger.Info($"Error in TriggerDTMPlatinumTelemetryEvent: {opSDKExc}");
                }
                catch (Exception sdkExc)
                {
                    _Logger.Info($"Error in TriggerDTMPlatinumTelemetryEvent: {sdkExc}");
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs on its own task and waits on the same gate as telemetry, so proxy changes made
        /// before the SDK is ready are applied once it is.
        /// </summary>
        private void BradburyOperations_ProxyChangedEventHandler(object sender, ProxyInfoEventArgs ProxyInfoEventArgs)
        {
            Task.Run(async () =>
            {
                try
                {
                    _Logger.Info("Proxy Changed Event forwarded from DCF proxy to plugin");

                    cancellationToken = cancellationTokenSource.Token;

                    _Logger.Info("Waiting for _WaitForDTMInRunningCondition to be in Set status if not already in Set state");

                    if (false == await _WaitForDTMInRunningCondition.EventAsync(cancellationToken))
                    {

                        return;

                    }

                    _Logger.Info("_WaitForDTMInRunningCondition status is Set.");

                    // Actions other than Apply and Reset do nothing once the gate opens.
                    if (ProxyInfoEventArgs.Action == ProxyAction.Apply)
                    {
                        _Logger.Info("Applying the proxy to the telemetry events");

                        // The proxy URI is rebuilt from scheme and host only, so any path on
                        // Address is dropped and the port is passed as its own argument. An empty
                        // user name or credential becomes null; otherwise the credential is
                        // unprotected with ProtectionUtil before reaching the SDK.
                        await _platinumClientSdk.ApplyProxySettingsAsync(new NetworkProxySettings(new UriBuilder(ProxyInfoEventArgs.Address.Scheme, ProxyInfoEventArgs.Address.Host).Uri.ToString(), ProxyInfoEventArgs.Address.Port, ProxyInfoEventArgs.Domain, string.IsNullOrEmpty(ProxyInfoEventArgs.UserName) ? null : ProxyInfoEventArgs.UserName, string.IsNullOrEmpty(ProxyInfoEventArgs.Credential) ? null : ProtectionUtil.Unprotect(ProxyInfoEventArgs.Credential)), cancellationToken);

                        _Logger.Info("Proxy applied successfully");
                    }
                    else if (ProxyInfoEventArgs.Action == ProxyAction.Reset)
                    {
                        _Logger.Info("Resetting the proxy settings previously applied");
                        await _platinumClientSdk.ResetProxySettingsAsync(cancellationToken);

                        _Logger.Info("Proxy removed successfully");
                    }

                }
                catch (Exception sdkExc)
                {
                    _Logger.Error("Error while applying/resetting proxy to telemetry events. ", sdkExc);
                }
            }).ConfigureAwait(false);
        }
        //Telemetry - End

        #endregion
        #region Variables and Constants

        /// <summary>
        /// Name of the Agent Plugin
        /// </summary>
        private const string PLUGIN_NAME = "BradburyAPIPlugin";

        /// <summary>
        /// Version of Agent Plugin
        /// </summary>
        private const string PLUGIN_VERSION = "1.0.0";

        /// <summary>
        /// GUID of the Agent Plugin
        /// </summary>
        private const string PLUGIN_ID = "{CCF985CD-2AAA-4048-94D9-BA515206DD0F}";

        /// <summary>
        /// Description
        /// </summary>
        private const string PLUGIN_DESCRIPTION = "Bradbury Update Client APIs Plugin";

        /// <summary>
        /// Publisher company
        /// </summary>
        private const string PUBLISHER_COMPANY = "Torritix";

        /// <summary>
        /// Publisher Website
        /// </summary>
        private const string PUBLISHER_WEBSITE = "https://www.torritix.com/";

        /// <summary>
        /// Publisher Support
        /// </summary>
        private const string PUBLISHER_SUPPORT = "Torritix support";

        #endregion
        #region Public API's

        /// <summary>
        /// Gets the Agent Plugin information
        /// </summary>
        /// <returns><see langword="AgentPluginInfo" /></returns>

        public AgentPluginInfo GetAgentPluginInfo()
        {
            // PluginApiVersion reuses PLUGIN_VERSION, so both report the same string.
            AgentPluginInfo info = new AgentPluginInfo();
            info.PluginName = PLUGIN_NAME;
            // PLUGIN_ID keeps its surrounding braces, which the Guid string constructor accepts.
            info.PluginGuid = new Guid(PLUGIN_ID);
            info.PluginVersion = PLUGIN_VERSION;
            info.PluginApiVersion = PLUGIN_VERSION;
            info.PluginDescription = PLUGIN_DESCRIPTION;
            return info;

        }

        /// <summary>
        /// Pure pass-through; the same holds for the query and registration methods below.
        /// </summary>
        public Task<CurrentProgressInfo> CheckServiceStateAsync()
        {
            return BradburyOperations.CheckServiceStateAsync();
        }
        /// <summary>
        /// The precheck runs synchronously. When it returns false, this task completes normally
        /// without starting the operation.
        /// </summary>
        public async Task GetApplicableUpdatesDataAsync(string clientRequestID, ApplicationInfo appinfo, ProxyInfo proxyCredentials = null, Uri catalogLocation = null, Dictionary<string, object> extendedParameters = null)
        {
            bool checkResult = BradburyOperations.GetApplicableUpdatesDataAsyncPrecheck(clientRequestID, appinfo, proxyCredentials, catalogLocation, extendedParameters);
            if (checkResult == true)
            {
                await BradburyOperations.GetApplicableUpdatesDataAsync(clientRequestID, appinfo, proxyCredentials, catalogLocation, extendedParameters);
            }
        }
        /// <summary>
        /// Same precheck-then-run pattern as GetApplicableUpdatesDataAsync, with the update
        /// component list passed to both steps.
        /// </summary>
        public async Task ApplyUpdatesAsync(string clientRequestID, ApplicationInfo appinfo, List<TorritixUpdatePackageInfo> updateComponents, ProxyInfo proxyCredentials = null, Uri catalogLocation = null, Dictionary<string, object> extendedParameters = null)
        {
            bool checkResult = BradburyOperations.ApplyUpdatesAsyncPrecheck(clientRequestID, appinfo, updateComponents, proxyCredentials, catalogLocation, extendedParameters);
            if (checkResult == true)
            {
                await BradburyOperations.ApplyUpdatesAsync(clientRequestID, appinfo, updateComponents, proxyCredentials, catalogLocation, extendedParameters);
            }
        }
        /// <summary>
        /// Same precheck-then-run pattern; a false precheck completes without starting the
        /// download.
        /// </summary>
        public async Task DownloadUpdatesAsync(string clientRequestID, ApplicationInfo appinfo, List<TorritixUpdatePackageInfo> updateComponents, ProxyInfo proxyCredentials = null, Uri catalogLocation = null, Dictionary<string, object> extendedParameters = null)
        {
            bool checkResult = BradburyOperations.DownloadUpdatesAsyncPrecheck(clientRequestID, appinfo, updateComponents, proxyCredentials, catalogLocation, extendedParameters);
            if (checkResult == true)
            {
                await BradburyOperations.DownloadUpdatesAsync(clientRequestID, appinfo, updateComponents, proxyCredentials, catalogLocation, extendedParameters);
            }
        }
        public Task<DateTime> GetLastCheckForUpdateAsync(string clientRequestID, ApplicationInfo appinfo)
        {
            return BradburyOperations.GetLastCheckForUpdate(clientRequestID, appinfo);
        }
        public Task<List<string>> GetInstalledComponentListAsync(string clientRequestID, ApplicationInfo appinfo)
        {
            return BradburyOperations.GetInstalledComponentList(clientRequestID, appinfo);
        }
        public Task CancelCurrentOperationAsync(string clientRequestID, ApplicationInfo appinfo)
        {
            return BradburyOperations.CancelCurrentOperation(clientRequestID, appinfo);
        }

        public Task<bool> RegisterForSelfUpdate(string clientRequestID, ApplicationInfo appinfo, SelfUpdateClient client)
        {
            return BradburyOperations.RegisterForSelfUpdate(clientRequestID, appinfo, client);
        }

        public Task<bool> UnRegisterForSelfUpdate(string clientRequestID, ApplicationInfo appinfo, string componentId)
        {
            return BradburyOperations.UnRegisterForSelfUpdate(clientRequestID, appinfo, componentId);
        }

        /// <summary>
        /// Left empty; SDK discovery and event wiring start in the constructor.
        /// </summary>
        public void OnStartPlugin()
        {
        }

        /// <summary>
        /// Logs each status change reported by the SDK, including those for transmissions
        /// subscribed in BradburyOperations_TelemetryEvents.
        /// </summary>
        private void PlatinumClientSdk_TransmissionStatusUpdated(object sender, TransmissionUpdatedEventArgs e)
        {
            _Logger.Info($"Transmission Status Updated.ID: {e.Status.Id}, Status: {e.Status.State}, Transmitter: {e.Status.Transmitter}");
        }

        /// <summary>
        /// Cancelling the shared source ends gate waits and SDK calls in running event tasks, and
        /// the source is disposed right after. Any event task that starts later throws
        /// ObjectDisposedException when it reads Token, and its catch logs it.
        /// </summary>
        public void OnStopPlugin()
        {
            BradburyOperations.CatalogChangedEventProxy -= BradburyOperations_CatalogChangedEventHandler;
            BradburyOperations.SelfUpdateNotificationEventProxy -= BradburyOperation_SelfUpdateNotificationInfoEventHandler;
            BradburyOperations.TelemetryEventProxy -= BradburyOperations_TelemetryEvents;
            BradburyOperations.UserActivityStatusEvent -= BradburyOperation_GetUserActivityStatusEventHandler;

            // Still null if stop arrives while the discovery loop has not yet found the SDK.
            if (_platinumClientSdk != null)
            {
                _platinumClientSdk.TransmissionStatusUpdated -= PlatinumClientSdk_TransmissionStatusUpdated;
            }

            cancellationTokenSource.Cancel();

            cancellationTokenSource.Dispose();
        }

        public Task<UserActivityInfo> GetUserActivityStatusAsync()
        {
            return BradburyOperations.GetUserActivityStatus();
        }
        #endregion
    }
}
