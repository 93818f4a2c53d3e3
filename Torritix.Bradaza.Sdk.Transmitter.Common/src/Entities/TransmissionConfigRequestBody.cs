using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// This class defines the request body for endpoint configuration request
    /// </summary>
    public class TransmissionConfigRequestBody
    {
        /// <summary>
        /// Gets or sets the configuration type
        /// 1 = EndpointConfig
        /// 2 = OrchestrationConfig
        /// 3 = SerializationConfig
        /// </summary>
        [JsonProperty("cnfType")]
        public int ConfigType { get; set; }

        /// <summary>
        /// Gets or sets the configuration group ID
        /// Currently supported ConfigGroupIDs: EP-CONNDETAILS/OC-SCHEBASED/SER-PAYLOADDET/OC-FREQCAP
        /// </summary>
        [JsonProperty("cnfGrpKey")]
        public string ConfigGroupId { get; set; }

        /// <summary>
        /// Gets or sets the configuration rule key
        /// </summary>
        [JsonProperty("cnfRuleKey")]
        public string ConfigRuleKey { get; set; }

        /// <summary>
        /// Gets or sets the geo ID
        /// 0 = United States (default)
        /// 1 = European Union
        /// 2 = China
        /// </summary>
        [JsonProperty("gid")]
        public int GeoId { get; set; }

        /// <summary>
        /// Gets or sets service tag
        /// </summary>
        [JsonProperty("st")]
        public string ServiceTag { get; set; }

        /// <summary>
        /// Gets or sets source app name
        /// </summary>
        [JsonProperty("san")]
        public string SourceAppName { get; set; }

        /// <summary>
        /// Gets or sets source app version
        /// </summary>
        [JsonProperty("sav")]
        public string SourceAppVersion { get; set; }

        /// <summary>
        /// Gets or sets transmitter app name
        /// </summary>
        [JsonProperty("tan")]
        public string TransmitterAppName { get; set; }

        /// <summary>
        /// Gets or sets transmitter app version
        /// </summary>
        [JsonProperty("tav")]
        public string TransmitterAppVersion { get; set; }

        /// <summary>
        /// Gets or sets collector app name
        /// </summary>
        [JsonProperty("can")]
        public string CollectorAppName { get; set; }

        /// <summary>
        /// Gets or sets collector app version
        /// </summary>
        [JsonProperty("cav")]
        public string CollectorAppVersion { get; set; }

        /// <summary>
        /// Gets or sets application id
        /// </summary>
        [JsonProperty("appId")]
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gets or sets Device Active ID
        /// </summary>
        [JsonProperty("daid")]
        public string DeviceActiveID { get; set; }

        /// <summary>
        /// Gets or sets the device model
        /// </summary>
        [JsonProperty("mdl")]
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the device manufacturer
        /// </summary>
        [JsonProperty("mfa")]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the data classification id of the request
        /// </summary>
        [JsonProperty("dcid")]
        public int DataClassificationID { get; set; }
    }
}
