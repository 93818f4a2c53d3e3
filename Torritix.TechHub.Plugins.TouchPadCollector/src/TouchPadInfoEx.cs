namespace Torritix.TechHub.Plugins;

using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// Extended info about TouchPad.
/// </summary>
public class TouchPadInfoEx
{
    /// <summary>
    /// Gets the ItemId for this info.
    /// </summary>
    public ItemId ItemId { get; init; } = null!;

    /// <summary>
    /// Gets the creation time.
    /// </summary>
    public DateTimeOffset CollectionTime { get; init; } = DateTimeOffset.MinValue;

    /// <summary>
    /// Gets the TouchPad data.
    /// </summary>
    public TouchPadInfo Data { get; init; } = null!;
}
