/*
 * Holds the Settings event payload: an event header plus a version and a list of installed models
 * with install date, name and version. Null members of SettingsEvent are left out of the JSON, and
 * string and list members start empty instead of null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.TelemetryPlugin.JsonEvents
{
    /// This class is used only to generate the JSON for the Settings Event data.
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class SettingsEvent
    {
        [JsonProperty("event")]
        public EventInfo EventInfo { get; set; } = new EventInfo();

        [JsonProperty("data")]
        public SettingsEventData Data { get; set; } = new SettingsEventData();
    }

    public class SettingsEventData
    {
        [JsonProperty("version")]
        public string Version { get; set; } = string.Empty;

        [JsonProperty("modelSettings")]
        public List<ModelSetting> ModelSettings { get; set; } = new List<ModelSetting>();
    }

    public class ModelSetting
    {
        /// <summary>
        /// A non-nullable DateTime, so an unset value serializes as DateTime.MinValue.
        /// </summary>
        [JsonProperty("installDate")]
        public DateTime InstallDate { get; set; }

        [JsonProperty("model")]
        public string Model { get; set; } = string.Empty;

        [JsonProperty("version")]
        public string Version { get; set; } = string.Empty;
    }
}
