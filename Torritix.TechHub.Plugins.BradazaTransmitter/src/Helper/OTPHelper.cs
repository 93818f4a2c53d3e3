/*
 * Schedules a one-time ping and retries it hourly until it succeeds. StartOTPScheduler stores its
 * dependencies in static fields and compares the stored version marker with the current one. If
 * they differ, it starts a single timer. Each tick switches the timer to the hourly interval and
 * blocks on SendOTPAsync. SendOTPAsync checks a series of guards, adds flags to the profile
 * metadata, gets a token, sends the ping and writes the marker. PersistentStore must be set before
 * StartOTPScheduler, because both the startup check and every send read it.
 */
using System.Timers;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Interfaces;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Plugins.Helper.Utility;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins.Helper
{
    /// <summary>
    /// Sends one ping per collector version. The marker "OTP-" plus CollectingVersion is stored
    /// after a successful send, and startup skips scheduling entirely when the marker already
    /// matches.
    /// </summary>
    internal static class OTPHelper
    {
        private static System.Timers.Timer _startTimer;

        private static ApplicationProfile _applicationProfile;

        private static EventProfile _eventProfile;

        private static IMessageTransmitter _messageTransmitter;

        /// <summary>
        /// Holds the version marker under OTPSentKey. Only the PersistentStore setter assigns it.
        /// </summary>
        private static DataPersistentStore _dataPersistentStore;

        private static NetworkSettings s_networkSettings;

        private static readonly TimeSpan _otpDefaultTriggerInterval = TimeSpan.FromHours(1);

        /// <summary>
        /// Uses a random first delay of 5 to 54 minutes, then retries hourly until a send succeeds.
        /// The timer keeps ticking afterward, and those later ticks exit through NeedToSendOTP.
        /// </summary>
        private static readonly TimeSpan _otpInitialTriggerInterval = TimeSpan.FromMinutes(new Random().Next(5, 55));

        private const string OTPSentKey = "LastOTPSentVersion";

        private const string OTPSent = "OTP";

        private const string UnableToSendOTP = "Unable to send OTP.";
        
        private static ITelemetryAuditFlagsProvider _telemetryAuditFlagsProvider;

        private static ISupplementalClientAppIdsProvider _supplementalClientAppIdsProvider;

        internal static DataPersistentStore PersistentStore
        {
            set
            {
                _dataPersistentStore = value;
            }
        }

        /// <summary>
        /// PersistentStore must be set before this call. Otherwise GetData throws on null, the
        /// exception is logged, and no scheduler is started.
        /// </summary>
        public static void StartOTPScheduler(IMessageTransmitter messageTransmitter, ApplicationProfile appProfile, EventProfile eventProfile, NetworkSettings networkSettings, ITelemetryAuditFlagsProvider telemetryAuditFlagsProvider, ISupplementalClientAppIdsProvider supplementalClientAppIdsProvider)
        {
            // These three are stored before the try block, so they stay set even when reading the
            // marker throws.
            s_networkSettings = networkSettings;
            _telemetryAuditFlagsProvider = telemetryAuditFlagsProvider;
            _supplementalClientAppIdsProvider = supplementalClientAppIdsProvider;
            try
            {
                _messageTransmitter = messageTransmitter;
                _applicationProfile = appProfile;
                _eventProfile = eventProfile;

                // The exact comparison below builds the expected marker from CollectingVersion.
                // For version "2.0" the expected marker is "OTP-2.0", so a stored "OTP-1.9"
                // differs and the timer is started.
                var otpLastSentVersion = _dataPersistentStore.GetData(OTPSentKey);
                // if new client release then version will update.
                if (otpLastSentVersion != "OTP-" + _eventProfile.CollectingVersion)
                {
                    SDKLogger.Info("StartOTPScheduler. Otp last sent collector version: " + otpLastSentVersion, LoggerComponentName.Sdk);
                    StartScheduler();
                }
            }
            catch (Exception ex)
            {
                SDKLogger.Error(nameof(OTPHelper) + ": StartOTPScheduler. An exception occurred while sending the OTP. " + ex?.Message, LoggerComponentName.Plugin);
            }
        }

        private static void StartScheduler()
        {
            if (_startTimer == null)
            {
                // AutoReset keeps its default of true, so after the first delay the timer keeps
                // firing at whatever interval it holds.
                _startTimer = new System.Timers.Timer(_otpInitialTriggerInterval.TotalMilliseconds)
                {
                    Enabled = true
                };
                // Elapsed runs on a thread-pool thread. All state the handler reads comes from the
                // static fields set at startup.
                _startTimer.Elapsed += StartTimer_Elapsed;
                _startTimer.Start();
                SDKLogger.Info("Started OTP scheduler", LoggerComponentName.Plugin);
            }
        }

        private static void StartTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The first tick replaces the random initial delay with the hourly interval. For
                // example, a 17-minute first delay becomes 3,600,000 ms, and later ticks leave it
                // unchanged.
                if (_startTimer.Interval != _otpDefaultTriggerInterval.TotalMilliseconds)
                {
                    _startTimer.Interval = _otpDefaultTriggerInterval.TotalMilliseconds;
                }
                // This blocks the timer thread until the send finishes. Any exception that reaches
                // here is logged by the catch below.
                SyncHelper.Synchronize(SendOTPAsync());
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to start OTP scheduler: " + ex.Message, LoggerComponentName.Plugin);
            }
        }

        private static async Task SendOTPAsync()
        {
            // The guards run in order and each one only logs, so the stores are checked for null
            // before NeedToSendOTP reads from them.
            if (_messageTransmitter == null)
            {
                SDKLogger.Error("OTPHelper: SendOTPAsync. Bradaza SDK unavailable. Unable to send OTP.", LoggerComponentName.Plugin);
            }
            else if (_dataPersistentStore == null)
            {
                SDKLogger.Error("OTPHelper: SendOTPAsync. Persistent storage unavailable. Unable to send OTP.", LoggerComponentName.Plugin);
            }
            else if (!NeedToSendOTP())
            {
                SDKLogger.Debug("OTPHelper: SendOTPAsync. No need to send OTP", LoggerComponentName.Plugin);
            }
            else if (!s_networkSettings.AllowedNetworkTraffic.HasFlag(NetworkTrafficRules.OnetimePing) && !s_networkSettings.AllowedNetworkTraffic.HasFlag(NetworkTrafficRules.All))
            {
                SDKLogger.Info("OTPHelper: SendOTPAsync. OTP network traffic not allowed.", LoggerComponentName.Plugin);
            }
            else
            {
                // When enabled, this writes "DCDM"="1" into the profile metadata and creates the
                // dictionary if it is missing. The key is not removed later.
                if (await (_telemetryAuditFlagsProvider?.RetrieveClientDeviceManagerEnabledAsync() ?? Task.FromResult(false)).ConfigureAwait(false))
                {
                    (_applicationProfile.AppMetadata ??= new Dictionary<string, string>())["DCDM"] = "1";
                }
                // A missing provider counts as an empty set, so "ClientAppIds" is written only
                // when at least one id comes back. These provider calls sit outside the try below.
                HashSet<ClientAppId> customAppIds = await (_supplementalClientAppIdsProvider?.GetClientsWithCustomAppConfigProfilesAsync() ?? Task.FromResult(new HashSet<ClientAppId>())).ConfigureAwait(false);
                
                if (customAppIds.Count != 0)
                {
                    (_applicationProfile.AppMetadata ??= new Dictionary<string, string>())["ClientAppIds"] = string.Join(",", customAppIds);
                }
                try
                {
                    // The same proxy settings are used for both the token request and the send.
                    ProxySettings proxy = new ProxySettings
                    {
                        Proxy = s_networkSettings.WebProxy
                    };
                    // The token request is passed the transmitter's server time offset.
                    string token = await AuthHelper.GetTokenAsync(proxy, _messageTransmitter.GetServerOffset());
                    // A new timestamp and telemetry id are set on every attempt, so an hourly
                    // retry never reuses the previous ones.
                    _eventProfile.EventDateTime = DateTimeHelper.FormattedInvariantCultureNow;
                    _eventProfile.TelemetryID = Guid.NewGuid().ToString();
                    var clientProfileInfoResult = await _messageTransmitter.SendOneTimePingAsync(token, _applicationProfile, _eventProfile, proxy, 2, 1);
                    // The version marker is written only on success, so a failed or unsuccessful
                    // send is retried on the next hourly tick.
                    if (clientProfileInfoResult.Success)
                    {
                        var otpLastSentVersion = "OTP-" + _eventProfile.CollectingVersion;
                        _dataPersistentStore.UpdateData(OTPSentKey, otpLastSentVersion);
                        SDKLogger.Info("SendOTPAsync. Otp sent collector version updated: " + otpLastSentVersion, LoggerComponentName.Sdk);
                    }
                }
                catch (Exception ex2)
                {
                    // The exception is only logged. Because the marker is not written, the next
                    // hourly tick tries again.
                    SDKLogger.Error(nameof(OTPHelper) + ": " + "SendOTPAsync" + ". Unable to send OTP. " + ex2?.Message, LoggerComponentName.Plugin);
                }
            }
        }

        private static bool NeedToSendOTP()
        {
            // The marker is read from the store on every tick, so a value written after a success
            // stops all later sends.
            string persistentOneTimemetadata = _dataPersistentStore.GetData(OTPSentKey);
            // An empty or whitespace marker counts as not sent. A substring match is enough to
            // count as sent, so for version "1.2" a stored "OTP-1.2.5" would also match.
            if (string.IsNullOrWhiteSpace(persistentOneTimemetadata) || !persistentOneTimemetadata.Contains("OTP-" + _eventProfile.CollectingVersion))
            {
                return true;
            }
            return false;
        }
    }
}
