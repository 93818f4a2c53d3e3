using System.Text.Json;
using System.Text.Json.Serialization;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// BaseBiosIqScenario class inherits from IBiosIqScenario. This class defines the general building structure for event names, event types, scenario names, scenario sources, scenario categories, and scenario priorities, and serializes the scenario to JSON.
    /// </summary>
    public abstract class BaseBiosIqScenario : IBiosIqScenario
    {
        public string EventName { get; }
        public string EventType { get; }
        public string ScenarioName { get; }
        public string Source { get; }
        public BiosIqCategory Cat { get; }
        public BiosIqPriority Priority { get; }
        public abstract ScenarioData Data { get; }

        public BaseBiosIqScenario(string eventName, string eventType, string scenarioName, string source, BiosIqCategory category, BiosIqPriority priority)
        {
            EventName = eventName;
            EventType = eventType;
            ScenarioName = scenarioName;
            Source = source;
            Cat = category;
            Priority = priority;
        }

        /// <summary>
        /// Serializes with enums as names, bools as "true" or "false" strings, and numbers as
        /// strings.
        /// </summary>
        public string GetJsonString()
        {
            var settings = new JsonSerializerOptions()
            {
                Converters = { new JsonStringEnumConverter(), new JsonStringBoolConverter() },
                NumberHandling = JsonNumberHandling.WriteAsString,
            };
            // Passes the runtime type so the derived type's properties, such as the Data override,
            // are written and not only the base members.
            return JsonSerializer.Serialize(Convert.ChangeType(this, GetType()), settings);
        }
    }
}
