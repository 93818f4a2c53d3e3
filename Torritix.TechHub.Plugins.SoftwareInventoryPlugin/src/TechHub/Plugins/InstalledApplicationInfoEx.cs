namespace Torritix.TechHub.Plugins;

using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// An extension wrapper around a InstalledApplicationInfo object.
/// </summary>
public class InstalledApplicationInfoEx
{
    /// <summary>
    /// Gets the item id.
    /// </summary>
    public ItemId ItemId { get; init; }

    /// <summary>
    /// Gets the collection time.
    /// </summary>
    public DateTimeOffset CollectionTime { get; init; }

    /// <summary>
    /// Gets the information.
    /// </summary>
    public InstalledApplicationInfo Info { get; init; }
}
