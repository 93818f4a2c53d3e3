/*
 * Builds the heartbeat telemetry event by reading the OOBE and first-service-start times through
 * TelemetryUtility, turning missing values into null, and wrapping them with an empty error list.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Torritix.ModelManagement.Framework.TelemetryPlugin.Utilities;
using Torritix.ModelManagement.Framework.Utilities.Telemetry;

namespace Torritix.ModelManagement.Framework.TelemetryPlugin.JsonEvents
{
    /// <summary>
    /// This class is used only to generate the JSON for the Heartbeat Event data.
    /// </summary>
    [Serializable][JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy ),  ItemNullValueHandling = NullValueHandling.Include )]
    class HeartBeat
    {

        public static TelemetryJSONEvent CreateHeartBeatEvent(TelemetryUtility telemetryUtility)
        {
            // A DateTime.MinValue result means no OOBE time was found, so it becomes null in
            // OobeTime below.
            var oobeTime = telemetryUtility.GetOobeTimeForTelemetry();
            // A null result leaves FirstServiceStartTime null; otherwise it is formatted with T
            // and Z as literal text.
            var firstServiceStartTime = telemetryUtility.GetFirstServiceStartTime();

            return new TelemetryJSONEvent()
            {
                Event = new EventInfo()
                {
                    Name = "Heartbeat",
                    OobeTime = oobeTime == DateTime.MinValue ? null : oobeTime,
                    FirstServiceStartTime = firstServiceStartTime?.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
                },
                Data = new EventData()
                {
                    Errors = new List<ErrorData>()
                }
            };
        }

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<ErrorData> Errors { get; } = [];
    }
}
