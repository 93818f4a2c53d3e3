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
}
