using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// MouseDataEx contains more information like CollectionTime and ItemId than MouseData.
/// </summary>
public class MouseDataEx
{
    /// <summary>
    /// ItemId contains an ID for each mouse
    /// </summary>
    public ItemId ItemId { get; init; }

    /// <summary>
    /// CollectionTime
    /// </summary>
    public DateTimeOffset CollectionTime { get; init; }

    /// <summary>
    /// Data
    /// </summary>
    public MouseData Data { get; set; }
}
