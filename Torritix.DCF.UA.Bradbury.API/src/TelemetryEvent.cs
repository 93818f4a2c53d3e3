using System.Collections.Generic;
using System;

namespace Torritix.DCF.UA.Bradbury.API.Models
{
    /// <summary>
    /// A telemetry event that the update service hands to the plugin to send on.
    /// </summary>
    public class TelemetryEvent : EventArgs
    {
        public string EventTag { get; set; }

        /// <summary>
        /// The event's values by name.
        /// </summary>
        public Dictionary<string, string> EventInfo { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Whether the event is sent at once, rather than kept.
        /// </summary>
        public bool IsRequired { get; set; }
    }
}
