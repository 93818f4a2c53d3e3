using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Google.Protobuf;
using System;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Common;

/// <summary>
/// Represents a typed StampedCollection Item Datatype
/// </summary>
/// <param name="Interval">The collection interval for the datatype.</param>
/// <param name="CollectionId">The CollectionId to identify the DataclassificationID and Persist Requirements for the Payload.</param>
public record StampedCollectionDatatypeItem<T>(DateTimeOffset Timestamp, ItemId ItemId, T Value, TimeSpan? Interval, CollectionId CollectionId, Guid PluginId, Version PluginVersion)
    : StampedDatatypeItem<T>(Timestamp, ItemId, Value, PluginId, PluginVersion)
    where T : class, IMessage<T>, new()
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StampedCollectionDatatypeItem{T}"/> class.
    /// </summary>
    /// <param name="item">The <see cref="ICollectionDatatypeItem"/> to initialize from.</param>
    public StampedCollectionDatatypeItem(ICollectionDatatypeItem item)
        : this(item.Timestamp, item.ItemId, item.Deserialize<T>(), item.Interval, item.CollectionId, item.PluginId, item.PluginVersion)
    {
    }

    /// <summary>
    /// The untyped Value is cast to T. Any other message type throws InvalidCastException. All
    /// other fields are carried over unchanged.
    /// </summary>
    public StampedCollectionDatatypeItem(StampedCollectionDatatypeItem item)
        :this(item.Timestamp, item.ItemId, (T)item.Value, item.Interval, item.CollectionId, item.PluginId, item.PluginVersion)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="ICollectionDatatypeItem"/> from the current object.
    /// </summary>
    /// <returns>A collection datatype item.</returns>
    public ICollectionDatatypeItem ToCollectionDatatypeItem()
    {
        // Value is serialized to a new protobuf byte array on every call. The constructor that
        // takes an ICollectionDatatypeItem deserializes it back into T. A null Interval is passed
        // through as null.
        return new CollectionDatatypeItem()
        {
            CollectionId = CollectionId,
            Interval = Interval,
            ItemId = ItemId,
            Timestamp = Timestamp,
            SerializedBlob = Value.ToByteArray(),
            PluginId = PluginId,
            PluginVersion = PluginVersion,
        };
    }
}

/// <summary>
/// Represents StampedCollection Item Datatype
/// </summary>
/// <param name="Interval">The collection interval for the datatype.</param>
/// <param name="CollectionId">The CollectionId to identify the DataclassificationID and Persist Requirements for the Payload.</param>
public record StampedCollectionDatatypeItem(DateTimeOffset Timestamp, ItemId ItemId, IMessage Value, TimeSpan? Interval, CollectionId CollectionId, Guid PluginId, Version PluginVersion)
    : StampedDatatypeItem(Timestamp, ItemId, Value, PluginId, PluginVersion)
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StampedCollectionDatatypeItem"/> class.
    /// </summary>
    /// <param name="item">The <see cref="ICollectionDatatypeItem"/> to initialize from.</param>
    /// <param name="t">The type of the message to deserialize.</param>
    public StampedCollectionDatatypeItem(ICollectionDatatypeItem item, Type t)
        : this(item.Timestamp, item.ItemId, item.Deserialize(t), item.Interval, item.CollectionId, item.PluginId, item.PluginVersion)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="ICollectionDatatypeItem"/> from the current object.
    /// </summary>
    /// <returns>A collection datatype item.</returns>
    public ICollectionDatatypeItem ToCollectionDatatypeItem()
    {
        // This matches the generic form, but the bytes come from the untyped IMessage. Reading
        // them back needs the message Type passed to the ICollectionDatatypeItem constructor.
        return new CollectionDatatypeItem()
        {
            CollectionId = CollectionId,
            Interval = Interval,
            ItemId = ItemId,
            Timestamp = Timestamp,
            SerializedBlob = Value.ToByteArray(),
            PluginId = PluginId,
            PluginVersion = PluginVersion,
        };
    }
}
