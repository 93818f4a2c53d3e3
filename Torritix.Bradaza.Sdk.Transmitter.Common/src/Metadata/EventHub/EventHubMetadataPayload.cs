using System;
using Newtonsoft.Json;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Validations;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata.EventHub
{
    /// <summary>
    /// Fills the metadata document of a message, checks that every required field is there, and
    /// writes it as JSON.
    /// </summary>
    public static class EventHubMetadataPayload
    {
        private const int HeaderSchemaVersion = 1;

        /// <summary>
        /// Throws with the list of missing fields when a profile lacks one.
        /// </summary>
        public static string GetMetaData(EventHubMetadata data, ApplicationProfile appProfile, DeviceProfile deviceProfile, EventProfile eventProfile, Message message, int size, Guid eventId)
        {
            var sent = DateTime.UtcNow;
            MetadataFluentValidation.Validate(
                new MessageProfile { EventUniqueId = eventId, EventSentUtc = sent, OriginalSizeBytes = size },
                appProfile,
                new MessageTypeProfile { SchemaId = message.SchemaId, SchemaVersion = message.SchemaVersion, HeaderSchemaVersion = HeaderSchemaVersion, DataTypeClassification = message.DataClassification, Priority = message.Priority },
                deviceProfile,
                eventProfile);

            data.EventUniqueId = eventId;
            data.EventSentUtc = sent.ToString(Constant.TimeUtcFormat);
            data.ServiceTag = deviceProfile.ServiceTag;
            data.DeviceActiveID = deviceProfile.DeviceActiveID;
            data.GeoId = deviceProfile.OsProfile.GeoId;
            data.Manufacturer = deviceProfile.Manufacturer;
            data.Model = deviceProfile.Model;
            data.OsVersion = deviceProfile.OsProfile.OsVersion;
            data.SchemaId = message.SchemaId;
            data.SchemaVersion = message.SchemaVersion;
            data.Priority = message.Priority;
            data.DataClassificationId = message.DataClassification;
            data.ApplicationId = appProfile.ApplicationId;
            data.SourceAppName = appProfile.SourceAgent;
            data.SourceAppVersion = appProfile.SourceVersion;
            data.TransmitterAppName = eventProfile.TransmitterAgent;
            data.TransmitterAppVersion = eventProfile.TransmitterVersion;
            data.CollectorAppName = eventProfile.CollectingAgent;
            data.CollectorAppVersion = eventProfile.CollectingVersion;
            data.PayloadSizeInBytes = size;
            data.TelemetryID = eventProfile.TelemetryID;
            data.EventDateTime = eventProfile.EventDateTime;
            data.BundleId = eventProfile.BundleId;
            data.RequestId = eventProfile.RequestId;
            data.AppMetadata = appProfile.AppMetadata;
            data.PayloadMetadata = message.CustomPayloadMetadata;
            data.Payload = message.Payload;
            return JsonConvert.SerializeObject(data, Formatting.None);
        }
    }
}
