/*
 * Holds the generic telemetry JSON: an event header with name, telemetry version, OOBE time and
 * first service start time, plus error entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Torritix.ModelManagement.Framework.Utilities.Telemetry;

namespace Torritix.ModelManagement.Framework.TelemetryPlugin.JsonEvents;

public class TelemetryJSONEvent
{
    public EventInfo? Event { get; set; }

    public EventData? Data { get; set; }
}

public class EventInfo
{
    [JsonProperty("name")]
    public string Name { get; set; } = string.Empty;

    [JsonProperty("telemetryVersion")]
    public string TelemetryVersion { get; set; } = System.Reflection.Assembly.GetExecutingAssembly()?.GetName()?.Version?.ToString(3) ?? "Unknown";

    [JsonProperty("oobeTime")]
    public DateTime? OobeTime { get; set; }

    [JsonProperty("firstServiceStartTime")]
    public string? FirstServiceStartTime { get; set; }
}

public class EventData
{
    public List<ErrorData> Errors { get; set; } = [];
}
