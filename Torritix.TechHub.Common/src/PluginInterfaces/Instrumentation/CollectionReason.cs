namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// Reason for collection.
/// </summary>
public enum CollectionReason
{
    /// <summary>
    /// OnDemand.
    /// </summary>
    OnDemand = 1,

    /// <summary>
    /// Periodic.
    /// </summary>
    Periodic = 2,

    /// <summary>
    /// EventBased.
    /// </summary>
    EventBased = 3,

    SystemTriggered,

    APIRequested,

    TechHubDTC,

    Scheduled,

    Default,

    /// <summary>
    /// Same as <see cref="EventBased"/>.
    /// </summary>
    Event = EventBased,

    /// <summary>
    /// A stored request that the plugin restores at its start: the same as <see cref="SystemTriggered"/>.
    /// </summary>
    PluginRestored = SystemTriggered,

    /// <summary>
    /// A request that a client made through the API: the same as <see cref="APIRequested"/>.
    /// </summary>
    User = APIRequested
}
