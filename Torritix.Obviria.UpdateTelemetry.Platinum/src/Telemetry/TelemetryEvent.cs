using System.Collections.Generic;
using System.Linq;

namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    /// <summary>
    /// One lifecycle event of the update service: its tag is the event's kind, its data the
    /// event's text properties by name.
    /// </summary>
    public abstract class TelemetryEvent
    {
        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public string EventTag => GetType().Name;

        public List<KeyValuePair<string, string>> EventData =>
            GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(string) && p.Name != nameof(EventTag))
                .Select(p => new KeyValuePair<string, string>(p.Name, (string)p.GetValue(this)))
                .ToList();
    }
}
