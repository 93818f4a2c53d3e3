namespace Torritix.TechHub.Common.PluginInterfaces.Commodity;


/// <summary>
/// Enumeration of possible operations.
/// </summary>
public enum CommodityOperation
{
    /// <summary>
    /// GetProperty operation.
    /// </summary>
    GetProperty = 1,

    /// <summary>
    /// SetProperty operation.
    /// </summary>
    SetProperty,

    /// <summary>
    /// AddEvent operation.
    /// </summary>
    AddEvent,

    /// <summary>
    /// RemoveEvent operation.
    /// </summary>
    RemoveEvent,

    /// <summary>
    /// Get a property: the same as GetProperty.
    /// </summary>
    Get = GetProperty,

    /// <summary>
    /// Set a property: the same as SetProperty.
    /// </summary>
    Set = SetProperty,

    /// <summary>
    /// Subscribe to an event: the same as AddEvent.
    /// </summary>
    Subscribe = AddEvent,
}
