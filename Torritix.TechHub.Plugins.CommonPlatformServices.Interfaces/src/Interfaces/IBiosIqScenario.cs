namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

/// <summary>
/// Interface for BiosIQ Scenario.
/// </summary>
public  interface IBiosIqScenario
{
    /// <summary>
    /// Gets the EventName
    /// </summary>
    string EventName { get; }

    /// <summary>
    /// Gets The Event Type
    /// </summary>
    string EventType { get; }

    /// <summary>
    /// Gets The Scenario Name
    /// </summary>
    string ScenarioName { get; }

    /// <summary>
    /// Gets The Source
    /// </summary>
    string Source { get; }

    /// <summary>
    /// Gets the BiosIQ Category, See <see cref="BiosIqCategory"/> .
    /// </summary>
    BiosIqCategory Cat { get; }

    /// <summary>
    /// Gets the BiosIQ Priority, See <see cref="BiosIqPriority"/> .
    /// </summary>
    BiosIqPriority Priority { get; }

    /// <summary>
    /// Gets the Scenario Data, See <see cref="ScenarioData"/>.
    /// </summary>
    ScenarioData Data { get; }

    /// <summary>
    /// Serialises the scenario, Data included, to a single JSON string.
    /// </summary>
    string GetJsonString();

}
