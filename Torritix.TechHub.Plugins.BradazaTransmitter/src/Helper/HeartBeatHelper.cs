/*
 * Runs a once-per-day heartbeat on a timer: StartHeartBeatScheduler stores its collaborators in
 * static fields and starts a timer that first fires after a random few minutes and then hourly,
 * and each tick calls SendHeartBeatAsync. A send goes out only when the transmitter and persistent
 * store are set, no success is recorded for the current local date, and the network rules allow
 * heartbeat traffic. A telemetry consent change triggers an extra attempt when consent is granted.
 * All state is static, and the store must be supplied through PersistentStore before sends can
 * succeed.
 */
using System.Timers;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Interfaces;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using NGA.Manager.Interfaces;
using System.Threading;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins.Helper
{
    internal class HeartBeatHelper
    {
        private static System.Timers.Timer _startTimer;

        private static ApplicationProfile _applicationProfile;

        private static EventProfile _eventProfile;

        private static IMessageTransmitter _messageTransmitter;

        private static DateTimePersistentStore _dateTimePersistentStore;

        private static NetworkSettings s_networkSettings;

        private static readonly TimeSpan _heartBeatDefaultTriggerInterval = TimeSpan.FromHours(1);

        /// <summary>
        /// Random.Next excludes its upper bound, so the first tick comes after 5 to 54 whole
        /// minutes. The delay is chosen once, when the class is first used.
        /// </summary>
        private static readonly TimeSpan _heartBeatInitialTriggerInterval = TimeSpan.FromMinutes(new Random().Next(5, 55));

        private const string HeartbeatSentTimeKey = "HeartbeatSentTimeV1";

        private const string UnableToSendHeartbeat = "Unable to send Heartbeat.";

        private const string DeviceReregisteredTimeKey = "HBDeviceReregisteredTime";
        
        private static ITelemetryAuditFlagsProvider _telemetryAuditFlagsProvider;

        private static ITelemetryConsent _telemetryConsent;

        private static ISupplementalClientAppIdsProvider _supplementalClientAppIdsProvider;

        /// <summary>
        /// The returned task is not awaited, so the event handler returns at once while the consent
        /// check runs on.
        /// </summary>
        private static void TelemetryConsentChanged(object sender, EventArgs e)
        {
            CheckTelemetryValueAsync().ConfigureAwait(continueOnCapturedContext: false);
        }

        internal static DateTimePersistentStore PersistentStore
        {
            set
            {
                _dateTimePersistentStore = value;
            }
        }

        /// <summary>
        /// The fields are set before StartScheduler, so the timer's first tick finds them already
        /// assigned. The consent handler is attached only after the scheduler starts, so a failure
        /// there leaves it unsubscribed; any exception is logged rather than thrown.
        /// </summary>
        public static void StartHeartBeatScheduler(IMessageTransmitter messageTransmitter, ApplicationProfile appProfile, EventProfile eventProfile, NetworkSettings networkSettings, ITelemetryAuditFlagsProvider telemetryAuditFlagsProvider, ITelemetryConsent telemetryConsent, ISupplementalClientAppIdsProvider supplementalClientAppIdsProvider)
        {
            s_networkSettings = networkSettings;
            _telemetryAuditFlagsProvider = telemetryAuditFlagsProvider;
            _telemetryConsent = telemetryConsent;
            _supplementalClientAppIdsProvider = supplementalClientAppIdsProvider;
            try
            {
                _messageTransmitter = messageTransmitter;
                _applicationProfile = appProfile;
                _eventProfile = eventProfile;
                StartScheduler();
                _telemetryConsent.TelemetryConsentChanged += TelemetryConsentChanged;
            }
            catch (Exception e)
            {
                SDKLogger.Error("BradazaTransmitterHeartbeat: An exception occurred while sending the HB. " + e?.Message, LoggerComponentName.Plugin);
            }
        }

        private static async Task SendHeartBeatAsync()
        {
            if (_messageTransmitter == null)
            {
                SDKLogger.Error("HeartBeatHelper: SendHeartBeatAsync. Bradaza SDK unavailable. Unable to send Heartbeat..", LoggerComponentName.Plugin);
            }
            else if (_dateTimePersistentStore == null)
            {
                SDKLogger.Error("HeartBeatHelper: SendHeartBeatAsync. Persistent storage unavailable. Unable to send Heartbeat..", LoggerComponentName.Plugin);
            }
            else if (!NeedToSendHeartbeat())
            {
                SDKLogger.Debug("HeartBeatHelper: SendHeartBeatAsync. No need to send HB", LoggerComponentName.Plugin);
            }
            else if (!s_networkSettings.AllowedNetworkTraffic.HasFlag(NetworkTrafficRules.Heartbeat) && !s_networkSettings.AllowedNetworkTraffic.HasFlag(NetworkTrafficRules.All))
            {
                SDKLogger.Info("HeartBeatHelper: SendHeartBeatAsync. HB network traffic not allowed.", LoggerComponentName.Plugin);
            }
            else
            {
                // A missing audit flags provider counts as disabled. When the flag is enabled, the
                // DCDM entry is written into the shared application profile and stays there for
                // later heartbeats, since nothing here removes it.
                if (await (_telemetryAuditFlagsProvider?.RetrieveClientDeviceManagerEnabledAsync() ?? Task.FromResult(false)).ConfigureAwait(false))
                {
                    (_applicationProfile.AppMetadata ??= new Dictionary<string, string>())["DCDM"] = "1";
                }

                // Custom client app ids are joined with commas into the ClientAppIds entry, so two
                // ids give "first,second". With no ids, the entry is left as it was.
                HashSet<ClientAppId> customAppIds = await (_supplementalClientAppIdsProvider?.GetClientsWithCustomAppConfigProfilesAsync() ?? Task.FromResult(new HashSet<ClientAppId>())).ConfigureAwait(false);
                
                if (customAppIds.Count != 0)
                {
                    (_applicationProfile.AppMetadata ??= new Dictionary<string, string>())["ClientAppIds"] = string.Join(",", customAppIds);
                }
                try
                {
                    ProxySettings proxy = new ProxySettings
                    {
                        Proxy = s_networkSettings.WebProxy
                    };
                    string token = await AuthHelper.GetTokenAsync(proxy, _messageTransmitter.GetServerOffset()).ConfigureAwait(continueOnCapturedContext: false);
                    // Each send gets a fresh event time and telemetry id on the shared event
                    // profile.
                    _eventProfile.EventDateTime = DateTimeHelper.FormattedInvariantCultureNow;
                    _eventProfile.TelemetryID = Guid.NewGuid().ToString();
                    UploadResult dataResult = await _messageTransmitter.SendHeartBeatAsync(token, _applicationProfile, _eventProfile, proxy, 1, 1);
                    if (!dataResult.Success)
                    {
                        // Re-registration is tried only when the failure result asks for it, and
                        // the last stored re-registration time is passed in. That time is updated
                        // only if re-registration reports success. A failed send stores no
                        // heartbeat time, so the next hourly tick tries again.
                        if (dataResult.TransmissionAction == Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic.TransmissionActionResult.StopTransmissionAndReRegister && await DeviceReregisterHelper.ReregisterAsync(_dateTimePersistentStore.GetTimeInfo("HBDeviceReregisteredTime"), proxy))
                        {
                            _dateTimePersistentStore.SetTimeInfo("HBDeviceReregisteredTime", DateTime.UtcNow);
                        }
                    }
                    else
                    {
                        // The success time is stored in local time because NeedToSendHeartbeat
                        // compares it with the local date.
                        _dateTimePersistentStore.SetTimeInfo("HeartbeatSentTimeV1", DateTime.Now);
                    }
                }
                catch (Exception ex2)
                {
                    SDKLogger.Error("Failed to send HB: " + ex2.Message, ex2, LoggerComponentName.Plugin);
                }
            }
        }

        private static void StartScheduler()
        {
            // The timer is created once; later calls leave the running timer alone.
            if (_startTimer == null)
            {
                _startTimer = new System.Timers.Timer(_heartBeatInitialTriggerInterval.TotalMilliseconds)
                {
                    Enabled = true
                };
                _startTimer.Elapsed += StartTimer_Elapsed;
                _startTimer.Start();
                SDKLogger.Info("Started HB scheduler", LoggerComponentName.Plugin);
            }
        }

        private static void StartTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The first tick switches the timer from the random start delay to the hourly
                // interval. Later ticks keep the one-hour period, since System.Timers.Timer
                // repeats by default.
                if (_startTimer.Interval != _heartBeatDefaultTriggerInterval.TotalMilliseconds)
                {
                    _startTimer.Interval = _heartBeatDefaultTriggerInterval.TotalMilliseconds;
                }
                SyncHelper.Synchronize(SendHeartBeatAsync());
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to start HB scheduler: " + ex.Message, LoggerComponentName.Plugin);
            }
        }

        public static async Task CheckTelemetryValueAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                bool consentVal = await _telemetryConsent.GetTelemetryConsentAsync().ConfigureAwait(continueOnCapturedContext: false);
                SDKLogger.Info($"Received Telemetry Consent changed notification {consentVal}", LoggerComponentName.Plugin);
                // Only a granted consent triggers a send, and that send still passes every check
                // in SendHeartBeatAsync, including the once-per-day rule.
                if (consentVal)
                {
                    SyncHelper.Synchronize(SendHeartBeatAsync());
                }
            }
            catch (GetTelemetryConsentException ex)
            {
                SDKLogger.Error("Fetching Telemetry Consent failed", ex, LoggerComponentName.Plugin);
            }
        }

        private static bool NeedToSendHeartbeat()
        {
            // Compares calendar dates only. A heartbeat stored at 23:50 lets a tick at 00:10 the
            // next day send again, while any later tick on the same day is skipped.
            return DateTime.Now.Date != _dateTimePersistentStore.GetTimeInfo("HeartbeatSentTimeV1").Date;
        }

        /// <summary>
        /// Disposes the timer and detaches the consent handler. It can be called even if the
        /// scheduler never started, since both steps check for null.
        /// </summary>
        public static void Dispose()
        {
            _startTimer?.Dispose();
            if (_telemetryConsent != null)
            {
                _telemetryConsent.TelemetryConsentChanged -= TelemetryConsentChanged;
            }
        }
    }
}
