namespace Torritix.TechHub.Plugins;

using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// An extension wrapper around a DriverInfo object.
/// </summary>
public class DriverInfoEx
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
    public DriverInfo Info { get; init; }
}
