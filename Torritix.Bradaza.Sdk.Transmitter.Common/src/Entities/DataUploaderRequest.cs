using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// The body of the Data Uploader endpoint request.
    /// </summary>
    public class DataUploaderRequest
    {
        [JsonProperty(Constant.GeoId)] public int GeoId { get; set; }
        [JsonProperty(Constant.ServiceTag)] public string ServiceTag { get; set; }
        [JsonProperty(Constant.SchemaId)] public int SchemaId { get; set; }
        [JsonProperty(Constant.SchemaVersion)] public int SchemaVersion { get; set; }
        [JsonProperty(Constant.SourceAppName)] public string SourceAppName { get; set; }
        [JsonProperty(Constant.SourceAppVersion)] public string SourceAppVersion { get; set; }
        [JsonProperty(Constant.TransmitterAppName)] public string TransmitterAppName { get; set; }
        [JsonProperty(Constant.TransmitterAppVersion)] public string TransmitterAppVersion { get; set; }
        [JsonProperty(Constant.CollectorAppName)] public string CollectorAppName { get; set; }
        [JsonProperty(Constant.CollectorAppVersion)] public string CollectorAppVersion { get; set; }
        [JsonProperty(Constant.Priority)] public int Priority { get; set; }
        [JsonProperty(Constant.DataClassificationId)] public int DataClassificationId { get; set; }
        [JsonProperty(Constant.PayloadSizeInBytes)] public long PayloadSizeInBytes { get; set; }
        [JsonProperty(Constant.TelemetryID)] public string TelemetryID { get; set; }
    }
}
