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
}
