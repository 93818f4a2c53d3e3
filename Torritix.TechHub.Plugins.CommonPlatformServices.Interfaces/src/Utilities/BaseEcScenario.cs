/*
 * Adds a ScenarioVersion string to the BIOS IQ scenario base and passes the other metadata on to
 * BaseBiosIqScenario. GetJsonString serializes the runtime type, so ScenarioVersion appears in the
 * JSON.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// BaseEcScenario abstract class inherits BaseBiosIqScenario and sets fields for class BaseBiosIqScenario
    /// </summary>
    public abstract class BaseEcScenario : BaseBiosIqScenario
    {
        public string ScenarioVersion { get; }

        public BaseEcScenario(string eventName, string eventType, string scenarioName, string scenarioVersion, string source, BiosIqCategory category, BiosIqPriority priority) : base(eventName, eventType, scenarioName, source, category, priority)
        {
            ScenarioVersion = scenarioVersion;
        }
    }
}
