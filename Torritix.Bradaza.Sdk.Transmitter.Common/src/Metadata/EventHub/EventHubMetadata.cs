using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Metadata.EventHub
{
    /// <summary>
    /// The document a message is sent as: its device, application, route and event fields under
    /// their short codes, and the payload itself.
    /// </summary>
    public class EventHubMetadata
    {
        [JsonProperty("euid")] public Guid EventUniqueId { get; set; }
        [JsonProperty("es")] public string EventSentUtc { get; set; }
        [JsonProperty(Constant.ServiceTag)] public string ServiceTag { get; set; }
        [JsonProperty(Constant.DeviceActiveID)] public string DeviceActiveID { get; set; }
        [JsonProperty(Constant.GeoId)] public int GeoId { get; set; }
        [JsonProperty("mfa")] public string Manufacturer { get; set; }
        [JsonProperty("mdl")] public string Model { get; set; }
        [JsonProperty("osv")] public string OsVersion { get; set; }
        [JsonProperty(Constant.SchemaId)] public int SchemaId { get; set; }
        [JsonProperty(Constant.SchemaVersion)] public int SchemaVersion { get; set; }
        [JsonProperty(Constant.Priority)] public int Priority { get; set; }
        [JsonProperty(Constant.DataClassificationId)] public int DataClassificationId { get; set; }
        [JsonProperty(Constant.ApplicationId)] public string ApplicationId { get; set; }
        [JsonProperty(Constant.SourceAppName)] public string SourceAppName { get; set; }
        [JsonProperty(Constant.SourceAppVersion)] public string SourceAppVersion { get; set; }
        [JsonProperty(Constant.TransmitterAppName)] public string TransmitterAppName { get; set; }
        [JsonProperty(Constant.TransmitterAppVersion)] public string TransmitterAppVersion { get; set; }
        [JsonProperty(Constant.CollectorAppName)] public string CollectorAppName { get; set; }
        [JsonProperty(Constant.CollectorAppVersion)] public string CollectorAppVersion { get; set; }
        [JsonProperty(Constant.PayloadSizeInBytes)] public long PayloadSizeInBytes { get; set; }
        [JsonProperty(Constant.TelemetryID)] public string TelemetryID { get; set; }
        [JsonProperty(Constant.EventDateTime)] public string EventDateTime { get; set; }
        [JsonProperty(Constant.BundleId, NullValueHandling = NullValueHandling.Ignore)] public string BundleId { get; set; }
        [JsonProperty("rid", NullValueHandling = NullValueHandling.Ignore)] public string RequestId { get; set; }
        [JsonProperty("amd", NullValueHandling = NullValueHandling.Ignore)] public Dictionary<string, string> AppMetadata { get; set; }
        [JsonProperty("pmd", NullValueHandling = NullValueHandling.Ignore)] public Dictionary<string, string> PayloadMetadata { get; set; }
        [JsonProperty("pld")] public object Payload { get; set; }
    }
}
