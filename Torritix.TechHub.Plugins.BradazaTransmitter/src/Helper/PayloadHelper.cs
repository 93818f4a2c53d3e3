/*
 * Builds the SDK entities that describe a transmission: application, event and device profiles,
 * and the Message. The Message carries schema, priority, classification, token, proxy and retry
 * data, together with the payload serialized as a JSON token. The methods are independent
 * factories; only GetMessage calls GetPayload, and FileUploadHelper reuses GetMessage to take its
 * header fields.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using Torritix.TechHub.Common;
using Newtonsoft.Json.Linq;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;

namespace Torritix.TechHub.Plugins.Helper
{
    internal static class PayloadHelper
    {
        /// <summary>
        /// The same key that HeartBeatHelper writes into the application profile metadata.
        /// </summary>
        public const string DcdmKey = "DCDM";
        public static ApplicationProfile GetApplicationProfile(string sourceName, string sourceVersion, string appId)
        {
            return GetApplicationProfile(sourceName, sourceVersion, appId, null);
        }

        public static ApplicationProfile GetApplicationProfile(string sourceName, string sourceVersion, string appId, Dictionary<string, string> customApplicationProfileParameters)
        {
            return new ApplicationProfile
            {
                ApplicationId = appId,
                SourceVersion = sourceVersion,
                SourceAgent = sourceName,
                AppMetadata = customApplicationProfileParameters
            };
        }

        /// <summary>
        /// Without metadata, the profile's AppMetadata stays null, so readers of the profile must
        /// allow for a null dictionary.
        /// </summary>
        public static ApplicationProfile GetAppProfileForFileUpload(string sourceName, string sourceVersion, string appId, Dictionary<string, string> appMetadata)
        {
            if (appMetadata != null)
            {
                return GetApplicationProfile(sourceName, sourceVersion, appId, appMetadata);
            }
            return GetApplicationProfile(sourceName, sourceVersion, appId);
        }

        public static EventProfile GetEventProfile(string collectorName, string collectorVersion, string eventDtTime, string telemetryId, string requestId = null, string bundleId = null)
        {
            return new EventProfile
            {
                CollectingVersion = collectorVersion,
                CollectingAgent = collectorName,
                EventDateTime = eventDtTime,
                TelemetryID = telemetryId,
                RequestId = requestId,
                BundleId = bundleId
            };
        }

        /// <summary>
        /// A null envelope yields a null profile. A missing SystemInfo only leaves model, service
        /// tag and manufacturer null, but OsInfo is read directly and must be present. A missing
        /// geo location id becomes -1.
        /// </summary>
        public static DeviceProfile GetDeviceProfile(SystemEnvelope systemEnvelope, string deviceActiveId)
        {
            if (systemEnvelope == null)
            {
                return null;
            }
            return new DeviceProfile
            {
                Model = systemEnvelope.SystemInfo?.Name,
                ServiceTag = systemEnvelope.SystemInfo?.ServiceTag,
                Manufacturer = systemEnvelope.SystemInfo?.Manufacturer,
                OsProfile = new OsProfile
                {
                    OobeDate = DateTimeHelper.GetDateTimeOffsetString(systemEnvelope.OsInfo.OobeDate.ToDateTimeOffset()),
                    OsLanguage = systemEnvelope.OsInfo.OSLanguage,
                    ReleaseId = systemEnvelope.OsInfo.ReleaseId,
                    OsVersion = systemEnvelope.OsInfo.Version,
                    GeoId = (systemEnvelope.OsInfo.GeoLocationId ?? (-1))
                },
                DeviceActiveID = deviceActiveId
            };
        }

        public static Message GetMessage(TransmissionData data, bool requiresJsonPayload, ProxySettings proxy, int retryCount, string jwtToken, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            Message message = new Message();
            message.SchemaId = data.Configuration.SchemaId;
            message.DataClassification = (int)data.Configuration.DataClassificationId;
            message.Priority = (int)data.Configuration.Priority;
            message.SchemaVersion = data.Configuration.SchemaVersion;
            message.Payload = GetPayload(data.PayloadUnits, requiresJsonPayload);
            // The custom metadata always starts empty; entries of data.CustomPayloadMetadata, such
            // as the cached file path, are not carried over.
            message.CustomPayloadMetadata = new Dictionary<string, string>();
            message.Token = jwtToken;
            message.ProxySettings = proxy;
            message.RetryCount = retryCount;
            return message;
        }

        /// <summary>
        /// Without the JSON flag, the payload units are serialized as they are. With it, each unit
        /// is wrapped in a PayloadUnitWrapper that copies its datatype id, content, classification,
        /// client app ids and status. JToken.FromObject enumerates the lazy Select at once, so the
        /// wrappers are built here.
        /// </summary>
        private static JToken GetPayload(IEnumerable<PayloadUnit> payloadUnits, bool requiresJsonPayload)
        {
            if (!requiresJsonPayload)
            {
                return JToken.FromObject(payloadUnits);
            }
            return JToken.FromObject(payloadUnits.Select(delegate (PayloadUnit payloadUnit)
            {
                return new PayloadUnitWrapper(payloadUnit.DatatypeId, payloadUnit.Content, payloadUnit.DataClassificationId, payloadUnit.ClientAppIds)
                {
                    Status = payloadUnit.Status
                };
            }));
        }
    }
}
