/*
 * Wraps a single shared client around message, batch, file, heartbeat and one-time-ping uploads,
 * plus lookups of transmission and serialization settings. GetInstance configures logging, builds
 * the client at most once and records the endpoint URI. Every send method hands its payload and
 * the stored Configuration to the upload component, then turns any exception into a failed
 * UploadResult instead of throwing. Heartbeat and ping sends are gated by per-key retry counters,
 * and a heartbeat also refreshes transmission config before uploading.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Common.Intake;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.MessageClient;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Helper;
using Torritix.Bradaza.Sdk.Transmitter.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;

namespace Torritix.Bradaza.Sdk.Transmitter
{
    /// <summary>
    /// Callers get instances only through GetInstance, because the constructor is private and the
    /// instance is kept in a static field.
    /// </summary>
    public sealed class BradazaTransmitterClient : IMessageTransmitter, IDisposable
    {
        /// <summary>
        /// Carries out every upload; built in the constructor from the event and blob intake
        /// proxies.
        /// </summary>
        private readonly IMessageUpload _messageUpload;
        /// <summary>
        /// Loads transmission config for RefreshTransmissionConfigAsync.
        /// </summary>
        private readonly ITransmissionConfigReceiver _transmissionConfig;
        private static readonly object InstanceLock = new object();
        private static BradazaTransmitterClient _instance;
        /// <summary>
        /// Passed into every upload and config load; Dispose sets it to null.
        /// </summary>
        internal ClientConfiguration Configuration;
        /// <summary>
        /// Counter keys for PayloadUploadHelper, one for heartbeats and one for one-time pings, so
        /// each payload kind has its own count against MaxRetryCount.
        /// </summary>
        private const string BradazaHBRetryCountKey = "HBRetryCount";
        private const string BradazaOTPRetryCountKey = "OTPRetryCount";
        private const int MaxRetryCount = 6;
        /// <summary>
        /// Clears the static instance so the next GetInstance call builds a new client, and
        /// disposes the shared logger.
        /// </summary>
        public void Dispose()
        {
            Configuration = null;
            _instance = null;
            SDKLogger.Dispose();
        }
        /// <summary>
        /// Date of the last forced config refresh that succeeded. It starts at
        /// DateTime.MinValue.Date, which never equals today, so the first forced request always
        /// goes through.
        /// </summary>
        private DateTime _forceConfigRefreshTime = DateTime.MinValue.Date;


        private BradazaTransmitterClient(ClientConfiguration configuration)
        {
            Configuration = configuration;
            _messageUpload = new MessageUpload(EventIntakeProxy.Instance, BlobIntakeProxy.Instance);
            _transmissionConfig = new TransmissionConfigReceiver(new TransmissionConfigProxy());
            SDKLogger.Info($"*************** SDK  Initialized ***************", LoggerComponentName.TransmissionConfig);
            SDKLogger.Info($"Collector Version: {configuration.CollectorAppVersion}, Transmitter Version: {ApplictionHelper.SDKAppVersion}", LoggerComponentName.TransmissionConfig);
        }
        /// <summary>
        /// The logger is configured on every call, even when an instance already exists or the
        /// configuration is later rejected as invalid.
        /// </summary>
        public static IMessageTransmitter GetInstance(ClientConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentException("Configuration is invalid. Please provide all the required configuration");
            }
            SDKLogger.ConfigureLogger(configuration);
            if (configuration is { IsValidConfiguration: true })
            {
                // Double-checked locking: the outer check skips the lock once an instance exists,
                // and the inner check stops two racing threads from both building one. Setting the
                // URI and logging the environment happen only on calls that reach the lock, so
                // later calls with a different configuration get the existing instance and do not
                // change the URI.
                if (_instance == null)
                {
                    lock (InstanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new BradazaTransmitterClient(configuration);
                        }
                        DomainUrlConfigurationHelper.Instance.SetAbsoluteUri(configuration.AbsoluteUri);
                        var url = string.Empty;
                        // Picks an environment label from markers in the endpoint URI,
                        // case-insensitively, and the first match wins. The label is only logged;
                        // any other URI leaves it empty and nothing is logged.
                        if (configuration.AbsoluteUri.ToLower().Contains(".bradaza-dev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            url = "Dev";
                        }
                        else if (configuration.AbsoluteUri.ToLower().Contains(".bradaza-test", StringComparison.CurrentCultureIgnoreCase))
                        {
                            url = "Test";
                        }
                        else if (configuration.AbsoluteUri.ToLower().Contains(".bradaza-stage", StringComparison.CurrentCultureIgnoreCase))
                        {
                            url = "Stage";
                        }
                        if (!string.IsNullOrEmpty(url))
                        {
                            SDKLogger.Info($"Loaded Endpoint configuration Plugin: {url}", LoggerComponentName.TransmissionConfig);
                        }
                    }
                }
                return _instance;
            }
            throw new ArgumentException("Configuration is invalid. Please provide all the required configuration");
        }


        public async Task<UploadResult> SendHeartBeatAsync(string token, ApplicationProfile appProfile, EventProfile eventProfile, ProxySettings proxySettings = null, int schemaId = 1, int schemaVersion = 1, CancellationToken canToken = default)
        {
            var eventResult = new UploadResult();
            Message message = null;
            try
            {
                message = new Message
                {
                    DataClassification = 30,
                    Payload = JsonHelper.MessageUpload(eventType: "HB"),
                    Priority = 20,
                    SchemaId = schemaId,
                    SchemaVersion = schemaVersion,
                    Token = token,
                    ProxySettings = proxySettings
                };
                // Returns early with an empty result once the heartbeat counter has reached
                // MaxRetryCount (6). The finally block still runs on this path, so whether the
                // counter is updated then depends on UploadResult's default values.
                if (!PayloadUploadHelper.ShouldRetryToUploadPayload(BradazaHBRetryCountKey, MaxRetryCount))
                {
                    SDKLogger.Info(
                        $"Failed to send heart-beat {message.ToRouteInfo()} : Retry limit exceeded for the day",
                        LoggerComponentName.TransmissionConfig
                    );
                    return eventResult;
                }
                // Loads transmission config before the upload without forcing it. The result is
                // ignored, and a failure comes back as null rather than stopping the heartbeat.
                await RefreshTransmissionConfigAsync(message.Token, appProfile, eventProfile, canToken, message.ProxySettings);
                eventResult = await _messageUpload?.UploadMessageAsync(PayloadType.HeartBeat, message, Configuration, appProfile, eventProfile, canToken);
                // The server can ask for a forced refresh in a successful response. This runs at
                // most one successful forced refresh per calendar day: if it fails, the date stays
                // unchanged and the next heartbeat that asks tries again.
                if (eventResult.Success && eventResult.ForceConfigRefresh)
                {
                    if (_forceConfigRefreshTime != DateTime.Now.Date)
                    {
                        SDKLogger.Info("Tx config refresh is requested.", LoggerComponentName.TransmissionConfig);
                        var txconfig = await RefreshTransmissionConfigAsync(message.Token, appProfile, eventProfile, canToken, message.ProxySettings, eventResult.ForceConfigRefresh);
                        // The pattern also handles null, which RefreshTransmissionConfigAsync
                        // returns after an exception.
                        if (txconfig is { IsSuccess: true })
                        {
                            _forceConfigRefreshTime = DateTime.Now.Date;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to send heart beat.", ex, LoggerComponentName.TransmissionConfig);
                eventResult.Exception = ex;
                eventResult.Success = false;
            }
            finally
            {
                // Updates the heartbeat counter when the upload succeeded or reported no
                // transmission error, so results with a transmission error leave the counter as it
                // was.
                if ((eventResult.Success) || (eventResult.TransmissionErrorType == TransmissionErrorType.NoError))
                {
                    PayloadUploadHelper.UpdateRetryCountForPayloadUpload(BradazaHBRetryCountKey, MaxRetryCount);
                }
            }
            return eventResult;
        }



        /// <summary>
        /// Unlike heartbeats, plain messages have no retry counter and no config refresh before
        /// uploading.
        /// </summary>
        public async Task<UploadResult> SendMessageAsync(Message message, ApplicationProfile AppProfile, EventProfile eventProfile, CancellationToken canToken = default)
        {

            var eventResult = new UploadResult();
            try
            {
                eventResult = await _messageUpload?.UploadMessageAsync(PayloadType.Message, message, Configuration, AppProfile, eventProfile, canToken);
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to upload payload", ex, LoggerComponentName.TransmissionConfig);
                eventResult.Exception = ex;
                eventResult.Success = false;
            }
            return eventResult;
        }

        /// <summary>
        /// A batch is sent with only the stored Configuration; each MessageUnit carries whatever
        /// per-message data the upload component needs.
        /// </summary>
        public async Task<UploadResult> SendMessageBatchAsync(IList<MessageUnit> messageUnits, CancellationToken canToken = default)
        {
            var eventResult = new UploadResult();
            try
            {
                eventResult = await _messageUpload?.UploadMessageBatchAsync(PayloadType.BatchMessage, messageUnits, Configuration, canToken);
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to upload payload", ex, LoggerComponentName.TransmissionConfig);
                eventResult.Exception = ex;
                eventResult.Success = false;
            }
            return eventResult;
        }

        /// <summary>
        /// The parameter named token here is the cancellation token, not an auth token.
        /// </summary>
        public async Task<UploadResult> UploadFileAsync(FileUploadMessage message, ApplicationProfile AppProfile, EventProfile eventProfile,
            CancellationToken token = default)
        {
            var eventResult = new UploadResult();
            try
            {
                eventResult = await _messageUpload?.UploadFileAsync(PayloadType.FileUpload, message, Configuration, AppProfile, eventProfile, token);
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to upload file", ex, LoggerComponentName.TransmissionConfig);
                eventResult.Exception = ex;
                eventResult.Success = false;
            }
            return eventResult;
        }

        /// <summary>
        /// Follows the heartbeat flow with its own counter key and schema id 2 by default, but
        /// loads no transmission config and ignores forced-refresh requests.
        /// </summary>
        public async Task<UploadResult> SendOneTimePingAsync(string token, ApplicationProfile appProfile, EventProfile eventProfile, ProxySettings proxySettings = null, int schemaId = 2, int schemaVersion = 1, CancellationToken canToken = default)
        {
            var eventResult = new UploadResult();
            try
            {
                var message = new Message
                {
                    DataClassification = 30,
                    Payload = JsonHelper.MessageUpload(eventType: "OTP"),
                    Priority = 20,
                    SchemaId = schemaId,
                    SchemaVersion = schemaVersion,
                    ProxySettings = proxySettings,
                    Token= token

                };
                if (!PayloadUploadHelper.ShouldRetryToUploadPayload(BradazaOTPRetryCountKey, MaxRetryCount))
                {
                    SDKLogger.Info(
                        $"Failed to send one-time {message.ToRouteInfo()} : Retry limit exceeded for the day",
                        LoggerComponentName.TransmissionConfig
                    );
                    return eventResult;
                }
                // Because the counter check sits inside the try, the finally block below also runs
                // for the early return above.
                eventResult = await _messageUpload?.UploadMessageAsync(PayloadType.OTP, message, Configuration, appProfile, eventProfile, canToken);
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to send otp.", ex, LoggerComponentName.TransmissionConfig);
                eventResult.Exception = ex;
                eventResult.Success = false;
            }
            finally
            {
                if ((eventResult.Success) || (eventResult.TransmissionErrorType == TransmissionErrorType.NoError))
                {
                    PayloadUploadHelper.UpdateRetryCountForPayloadUpload(BradazaOTPRetryCountKey, MaxRetryCount);
                }
            }
            return eventResult;
        }

        /// <summary>
        /// Reads from the shared configuration factory; no network call is made here, so the answer
        /// reflects whatever config was last loaded.
        /// </summary>
        public int GetSerializationConfig(int schemaId, string applicationId)
        {
            return TransmissionConfigurationFactory.Instance.GetSerializationType(schemaId, applicationId);
        }

        public TimeSpan? GetServerOffset()
        {
            return ServerOffsetCacheHelper.Instance.GetServerOffset();
        }

        /// <summary>
        /// Called internally by heartbeats and publicly by callers. An exception is logged and
        /// turned into a null result, so callers must allow for null as well as for an unsuccessful
        /// result.
        /// </summary>
        public async Task<TransmissionConfigInfoResult> RefreshTransmissionConfigAsync(string token, ApplicationProfile AppProfile,
            EventProfile eventProfile, CancellationToken canToken,
            ProxySettings clientProxy = null, bool forceRefresh = false)
        {
            TransmissionConfigInfoResult result;
            try
            {
                result = await _transmissionConfig.LoadTransmissionConfigAsync(Configuration, token, AppProfile, eventProfile, canToken,
                    clientProxy, forceRefresh);
            }
            catch (Exception ex)
            {
                SDKLogger.Error($"Failed to get serialization config.", ex, LoggerComponentName.TransmissionConfig);
                result = null;
            }
            return result;
        }
        public bool BaseSerConfigEnabled(int schemaId, int schemaVersion, int priority)
        {
            // Returns true only when schemaId appears in either constant list, for example a
            // schema id present in SchemaIdsForPlatinum. schemaVersion and priority do not affect
            // the result.
            var result = Constant.SchemaIdsForHWPayload.AsEnumerable().Concat(Constant.SchemaIdsForPlatinum);
            return result != null && (result.Any() && result.Any(val => val == schemaId));
        }
    }
}
