/*
 * Wraps the Bradaza Transmitter SDK so Tech Hub transmission units can be sent to the cloud as
 * single messages, batches or file uploads. Initialize must run first. It records the device
 * profile and this assembly's file version, gets the SDK's shared message transmitter from a
 * validated client configuration, and starts the OTP and heartbeat schedulers on it. Each send
 * method turns a TransmissionDataUnit into an application profile and an event profile through
 * PayloadHelper. It reads the requeue count and bundle id from the unit's custom payload metadata
 * and hands the result to that transmitter. Message sends also fetch a device JWT through
 * AuthHelper and decide for each unit whether the payload is serialized to JSON.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.Bradaza.Sdk.Transmitter.Interfaces;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Plugins.Helper;
using Torritix.TechHub.Sdk.Exceptions;
using System.Diagnostics;
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using NGA.Manager.Interfaces;
using Torritix.Bradaza.Sdk.Transmitter;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// This class interfaces with the Bradaza Transmitter Library to upload the telemetry data to a Torritix Connectivity Service
/// hosted in the Cloud. The telemetry data for Tech Hub application is ported to Bradaza Transmitter after the data is 
/// put on the pipeline to transmit it to cloud.
/// </summary>
internal class BradazaTransmitterClient
{
    /// <summary>
    /// Value of GetSerializationConfig that forces JSON serialization; SerializeToJsonEnabled
    /// handles the other values.
    /// </summary>
    private const int SerializationToJson = 2;
    /// <summary>
    /// Key in CustomPayloadMetadata whose value, when present, is passed to GetEventProfile as the
    /// bundle id; an absent key or null metadata gives null.
    /// </summary>
    private const string BundleIdKey = "BID";
    private readonly ITelemetryAuditFlagsProvider _telemetryAuditFlagsProvider;
    private readonly Helper.ISupplementalClientAppIdsProvider _supplementalClientAppIdsProvider;
    private readonly ITelemetryConsent _telemetryConsent;
    private readonly string _bradazaTransmitterAppName = "DTM Transmitter";
    private readonly string _bradazaTransmitterAppId = "00000000-0000-0000-0000-000000000000";
    private readonly string _collectorAppName = "DTM Agent";
    private ClientConfiguration _clientConfig;
    private DeviceProfile _deviceProfile;
    /// <summary>
    /// File version of the executing assembly, reused as the collector version in every event
    /// profile and in the SDK client configuration.
    /// </summary>
    private string _collectorAppVersion;
    /// <summary>
    /// Set only by InitMessageTransmitter; every send method and SerializeToJsonEnabled call it, so
    /// Initialize must have succeeded before any of them runs.
    /// </summary>
    private IMessageTransmitter _msgTransmitter;
    /// <summary>
    /// Metadata key holding the requeue count as a decimal string; a missing key or missing
    /// metadata counts as 0, and a non-numeric value makes int.Parse throw.
    /// </summary>
    public const string RequeueCountKey = "requeue_count";
    /// <summary>
    /// Key under which a client app id string, taken from payload metadata or the batch argument,
    /// is copied into the application profile's AppMetadata.
    /// </summary>
    public const string ClientAppIdsKey = "ClientAppIds";

    /// <summary>
    /// The three providers are only used when Initialize passes them to the OTP and heartbeat
    /// schedulers.
    /// </summary>
    public BradazaTransmitterClient(ITelemetryAuditFlagsProvider telemetryAuditFlagsProvider, ITelemetryConsent telemetryConsent, Helper.ISupplementalClientAppIdsProvider supplementalClientAppIdsProvider)
    {
        _telemetryAuditFlagsProvider = telemetryAuditFlagsProvider;
        _telemetryConsent = telemetryConsent;
        _supplementalClientAppIdsProvider = supplementalClientAppIdsProvider;
    }

    /// <summary>
    /// Initializes the Bradaza Transmitter Client.
    /// </summary>
    /// <param name="networkSettings">Network settings to be used during upload.</param>
    /// <param name="deviceProfile">DeviceProfile to initialize the MessageTransmitter.</param>
    public void Initialize(NetworkSettings networkSettings, DeviceProfile deviceProfile, string logFilePath)
    {

        // Any failure here is logged and rethrown, so callers can tell that _msgTransmitter
        // may not be ready.
        try
        {
            // Both values must be set before InitMessageTransmitter, which copies them into the
            // client configuration.
            _deviceProfile = deviceProfile;
            _collectorAppVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            // Must come before the schedulers start, because they receive the _msgTransmitter
            // instance this call creates.
            InitMessageTransmitter(logFilePath);

            // The schedulers report under the transmitter's own app name and id, not under any
            // client application's.
            var appProfile = PayloadHelper.GetApplicationProfile(_bradazaTransmitterAppName, _collectorAppVersion, _bradazaTransmitterAppId);
            var eventProfile = PayloadHelper.GetEventProfile(_collectorAppName, _collectorAppVersion, DateTimeHelper.FormattedInvariantCultureNow, Guid.NewGuid().ToString(), null);

            OTPHelper.StartOTPScheduler(_msgTransmitter, appProfile, eventProfile, networkSettings, _telemetryAuditFlagsProvider, _supplementalClientAppIdsProvider);
            // A second event profile with its own GUID keeps heartbeat events separate from the
            // OTP scheduler's events.
            var heartBeatEventProfile = PayloadHelper.GetEventProfile(_collectorAppName, _collectorAppVersion, DateTimeHelper.FormattedInvariantCultureNow, Guid.NewGuid().ToString(), null);
            HeartBeatHelper.StartHeartBeatScheduler(_msgTransmitter, appProfile, heartBeatEventProfile, networkSettings, _telemetryAuditFlagsProvider, _telemetryConsent, _supplementalClientAppIdsProvider);
        }
        catch
        {
            SDKLogger.Error("Failed to initialize transmitter client.", LoggerComponentName.DataTransmission);
            throw;
        }

    }

    /// <summary>
    /// Sends the clients message to the cloud server.
    /// </summary>
    /// <param name="dataUnit">TransmissionDataUnit holding various data types like serializable object, string or any file paths.</param>
    /// <param name="proxy">Proxy providing the proxy configuration.</param>
    /// <param name="ct">Allows the operation to be cancelled.</param>
    /// <returns></returns>
    public async Task<UploadResult> SendMessageAsync(TransmissionDataUnit<TransmissionData> dataUnit, ProxySettings proxy, CancellationToken ct)
    {
        // A cancelled token throws here, before any profile or token work.
        ct.ThrowIfCancellationRequested();

        var appProfile = PayloadHelper.GetApplicationProfile(
            dataUnit.Data.ClientInfo.ApplicationName,
            dataUnit.Data.ClientInfo.ApplicationVersion,
            dataUnit.Data.ClientInfo.ClientAppId.ToString(),
            customApplicationProfileParameters: dataUnit.Data.CustomApplicationMetadata);

        // The timestamp and event id come from the data unit's creation time and id rather than
        // from the current time.
        var eventProfile = PayloadHelper.GetEventProfile(
            _collectorAppName,
            _collectorAppVersion,
            DateTimeHelper.GetDateTimeOffsetString(dataUnit.CreationTime),
            dataUnit.Id.ToString(),
            requestId: null,
            dataUnit.Data.CustomPayloadMetadata is not null && dataUnit.Data.CustomPayloadMetadata.TryGetValue(BundleIdKey, out var bundleId) ? bundleId : null);

        // Decided before ClientAppIds is added; SerializeToJsonEnabled reads only the schema
        // fields and appProfile.ApplicationId.
        var isPayloadJsonRequired = SerializeToJsonEnabled(dataUnit.Data.Configuration, appProfile);

        // For example, metadata holding requeue_count = "3" yields 3, which GetMessage receives.
        int requeueCount = int.Parse(dataUnit.Data.CustomPayloadMetadata?.GetValueOrDefault(RequeueCountKey, "0") ?? "0");

        // An empty string means no ids, and AppMetadata is then left untouched.
        var clientAppIds = dataUnit.Data.CustomPayloadMetadata?.GetValueOrDefault(ClientAppIdsKey, "") ?? "";
        if (!string.IsNullOrEmpty(clientAppIds))
        {
            // Creates AppMetadata only when the profile has none, so entries already set from
            // custom application parameters are kept.
            appProfile.AppMetadata ??= new Dictionary<string, string>();
            appProfile.AppMetadata[ClientAppIdsKey] = clientAppIds;
        }
        // The token is fetched after the profiles and is embedded in the message. AuthHelper
        // returns an empty string when the device manager plugin is missing. The transmitter's
        // server offset is forwarded, and it is used when it is non-zero.
        var generatedToken = await AuthHelper.GetTokenAsync(proxy, _msgTransmitter.GetServerOffset(), ct).ConfigureAwait(false);
        var message = PayloadHelper.GetMessage(dataUnit.Data, isPayloadJsonRequired, proxy, requeueCount, generatedToken, ct);

        return await _msgTransmitter.SendMessageAsync(message, appProfile, eventProfile, ct);
    }

    /// <summary>
    /// Uploads a file to the cloud.
    /// </summary>
    /// <param name="dataUnit">TransmissionDataUnit with TransmissionData to be transmit.</param>
    /// <param name="proxy">Proxy providing the proxy configuration.</param>
    /// <param name="ct">CancellationToken to cancel the task.</param>
    /// <returns>Task that represents file upload operation.</returns>
    public async Task<UploadResult> UploadFileAsync(TransmissionDataUnit<TransmissionData> dataUnit, ProxySettings proxy, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // Metadata is required here, unlike in SendMessageAsync, which is why the bundle id lookup
        // below needs no null check.
        if(dataUnit.Data.CustomPayloadMetadata is null)
        {
            var errorMessage = $"File upload failed." +
                    $"Failed to find CustomPayloadMetadata with TransmissionDataUnit " +
                    $". ID: {dataUnit.Id}," +
                    $"Creation Time: {dataUnit.CreationTime}";
            SDKLogger.Error(errorMessage, LoggerComponentName.DataTransmission);
            throw new DtpException($"{nameof(BradazaTransmitterClient)}: {nameof(UploadFileAsync)} {errorMessage}");
        }

        int requeueCount = int.Parse(dataUnit.Data.CustomPayloadMetadata?.GetValueOrDefault(RequeueCountKey, "0") ?? "0");
        // Built first because its AppCustomMetaData feeds the application profile and its
        // RequestId feeds the event profile.
        var fileUploadMessage = await FileUploadHelper.GetFileUploadMessageAsync(dataUnit.Data, proxy, _msgTransmitter.GetServerOffset(), requeueCount, ct);
        var appProfile = PayloadHelper.GetAppProfileForFileUpload(dataUnit.Data.ClientInfo.ApplicationName,
            dataUnit.Data.ClientInfo.ApplicationVersion,
            dataUnit.Data.ClientInfo.ClientAppId.ToString(),
            fileUploadMessage.AppCustomMetaData);
        var eventProfile = PayloadHelper.GetEventProfile(_collectorAppName,
            _collectorAppVersion, DateTimeHelper.GetDateTimeOffsetString(dataUnit.CreationTime), dataUnit.Id.ToString(),
            fileUploadMessage.RequestId,
            dataUnit.Data.CustomPayloadMetadata.TryGetValue(BundleIdKey, out var bundleId) ? bundleId : null);
        return await _msgTransmitter.UploadFileAsync(fileUploadMessage, appProfile, eventProfile);
    }

    /// <summary>
    /// Builds one MessageUnit per data unit, in input order, and sends them all in a single SDK
    /// batch call. Unlike SendMessageAsync, the client app id string comes from the clientAppIds
    /// argument and applies to every unit alike. One token is fetched for the whole batch. An empty
    /// list still fetches a token and sends an empty batch.
    /// </summary>
    public async Task<UploadResult> SendMessageBatchAsync(IReadOnlyList<TransmissionDataUnit<TransmissionData>> transmissionDataUnits,
        string clientAppIds, ProxySettings proxy, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        var messageUnits = new List<MessageUnit>();
        
        var generatedToken = await AuthHelper.GetTokenAsync(proxy, _msgTransmitter.GetServerOffset(), ct).ConfigureAwait(false);

        foreach (var dataUnit in transmissionDataUnits)
        {
            var appProfile = PayloadHelper.GetApplicationProfile(
                dataUnit.Data.ClientInfo.ApplicationName,
                dataUnit.Data.ClientInfo.ApplicationVersion,
                dataUnit.Data.ClientInfo.ClientAppId.ToString(),
                customApplicationProfileParameters: dataUnit.Data.CustomApplicationMetadata);

            var eventProfile = PayloadHelper.GetEventProfile(
                _collectorAppName,
                _collectorAppVersion,
                DateTimeHelper.GetDateTimeOffsetString(dataUnit.CreationTime),
                dataUnit.Id.ToString(),
                requestId: null,
                dataUnit.Data.CustomPayloadMetadata is not null &&
                dataUnit.Data.CustomPayloadMetadata.TryGetValue(BundleIdKey, out var bundleId) ? bundleId : null);

            if (!string.IsNullOrEmpty(clientAppIds))
            {
                appProfile.AppMetadata ??= new Dictionary<string, string>();
                appProfile.AppMetadata[ClientAppIdsKey] = clientAppIds;
            }

            // Here the check runs after ClientAppIds is set; the result is the same, since only
            // ApplicationId is read from the profile.
            var isPayloadJsonRequired = SerializeToJsonEnabled(dataUnit.Data.Configuration, appProfile);

            int requeueCount = int.Parse(dataUnit.Data.CustomPayloadMetadata?.GetValueOrDefault(RequeueCountKey, "0") ?? "0");
            var message = PayloadHelper.GetMessage(dataUnit.Data, isPayloadJsonRequired, proxy, requeueCount, generatedToken, ct);

            messageUnits.Add(new MessageUnit()
            {
                Message = message,
                AppProfile = appProfile,
                EventProfile = eventProfile
            });
        }
        return await _msgTransmitter.SendMessageBatchAsync(messageUnits, ct);
    }


    #region Helper Methods

    /// <summary>
    /// Initializes the Message Transmitter as per the configuration.
    /// </summary>
    private void InitMessageTransmitter(string logFilePath)
    {
        // Logs go to a DTM.Transmission folder under logFilePath, and the server URL comes from
        // ServerConfigHelper.
        _clientConfig = new ClientConfiguration
        {
            FolderPath = Path.Combine(logFilePath, "DTM.Transmission"),
            SDKLogConfig = new SDKLogConfiguration { LogLevel = SDKLogLevel.Debug, FileSizeLimitInBytes = 999999 },
            DeviceProfile = _deviceProfile,
            CollectorAppVersion = _collectorAppVersion,
            ServerURL = ServerConfigHelper.GetBradazaServerURL()
        };

        // Validation happens before the logger is configured and the SDK singleton is requested,
        // so an invalid configuration leaves _msgTransmitter unset. The DtpException reaches
        // Initialize's catch, which logs it and rethrows it.
        if (!_clientConfig.IsValidConfiguration)
        {
            throw new DtpException("Invalid Bradaza Transmitter Client Config");
        }

        SDKLogger.ConfigureLogger(_clientConfig);
        // The SDK's own BradazaTransmitterClient singleton is fully qualified to avoid a clash with
        // this class of the same name.
        _msgTransmitter = global::Torritix.Bradaza.Sdk.Transmitter.BradazaTransmitterClient.GetInstance(_clientConfig);

    }

    /// <summary>
    /// Checks if the isPayloadJsonRequired needs to be set true.
    /// </summary>
    /// <param name="transmissionConfiguration">Configuration for transmitting data. i.e. MessageConfiguration/FileUploadConfiguration</param>
    /// <param name="appProfile">ApplicationProfile to connect to right pipeline to check config.</param>
    /// <returns></returns>
    private bool SerializeToJsonEnabled(TransmissionConfiguration transmissionConfiguration, ApplicationProfile appProfile)
    {
        // The lookup is keyed by schema id and application id. A value of 1 disables JSON and
        // SerializationToJson (2) enables it. Any other value falls back to BaseSerConfigEnabled
        // with the schema id, version and priority.
        int enableSerializationToJson = _msgTransmitter.GetSerializationConfig(transmissionConfiguration.SchemaId, appProfile.ApplicationId);

        if (enableSerializationToJson == 1)
            return false;

        if (enableSerializationToJson == SerializationToJson)
            return true;

        SDKLogger.Info("Fetching default serialization configuration", LoggerComponentName.DataTransmission);
        return _msgTransmitter.BaseSerConfigEnabled(transmissionConfiguration.SchemaId, transmissionConfiguration.SchemaVersion, (int)transmissionConfiguration.Priority);
    }
    #endregion
}
