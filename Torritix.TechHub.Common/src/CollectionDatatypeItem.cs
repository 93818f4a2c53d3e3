namespace Torritix.TechHub.Common;

using System.ComponentModel;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Newtonsoft.Json;

/// <summary>
/// Type 1 Datatype item - Collection, with its value as a serialized blob.
/// </summary>
public class CollectionDatatypeItem : DatatypeItem, ICollectionDatatypeItem
{
    #region ICollectionDatatypeItem implementation

    public ClientAppId PublishingClientAppId { get; set; }

    public TimeSpan? Interval { get; set; }

    public CollectionId CollectionId { get; set; }

    #endregion

    #region IClonable

    /// <summary>
    /// Creates a new deep object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new deep object copy of this instance of <see cref="CollectionDatatypeItem"/>.</returns>
    public object Clone()
    {
        // Only SerializedBlob gets a new array; SerializedBlob must not be null.
        CollectionDatatypeItem clonedItem = new()
                               {
                                   PublishingClientAppId = this.PublishingClientAppId,
                                   Interval = this.Interval,
                                   CollectionId = this.CollectionId,
                                   ItemId = this.ItemId,
                                   PluginId = this.PluginId,
                                   PluginVersion = this.PluginVersion,
                                   SerializedBlob = (byte[])this.SerializedBlob.Clone(),
                                   Timestamp = this.Timestamp,
                                   AnonymizedData = this.AnonymizedData,
                               };

        return clonedItem;
    }

    #endregion
}

/// <summary>
/// Type 1 Datatype item - Collection.
/// </summary>
/// <typeparam name="T">Datatype of this collection data item. 
/// Must subclass <see cref="IMessage{T}">IMessage&lt;T&gt;</see>.</typeparam>
public class CollectionDatatypeItem<T>
    : DatatypeItem<T>
    , ICollectionDatatypeItem
    where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionDatatypeItem{T}"/> class.
    /// </summary>
    /// <param name="value">Datatype value to initialized to.</param>
    /// <param name="itemId">Item ID to associate to the new instance.</param>
    /// <param name="timestamp">Timestamp of the collection, as a local timestamp with GMT offset.</param>
    public CollectionDatatypeItem(T value, ItemId itemId, DateTimeOffset timestamp) : base(value, itemId, timestamp)
    {
    }

    #region ICollectionDatatypeItem implementation

    public ClientAppId PublishingClientAppId { get; set; }

    public TimeSpan? Interval { get; set; }

    public CollectionId CollectionId { get; set; }

    #endregion

    // Parameterless constructor required for deserialization
    [JsonConstructor]
    [EditorBrowsable(EditorBrowsableState.Never)]
    private CollectionDatatypeItem()
    {
        // Setting this Private for deserialization.
    }

    #region IClonable

    /// <summary>
    /// Creates a new deep object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new deep object copy of this instance of <see cref="CollectionDatatypeItem{T}"/>.</returns>
    public object Clone()
    {
        // The clone is built through the private parameterless constructor; SerializedBlob gives
        // the clone its own copy of the value.
        CollectionDatatypeItem<T> clonedItem = new()
                               {
                                   PublishingClientAppId = this.PublishingClientAppId,
                                   Interval = this.Interval,
                                   CollectionId = this.CollectionId,
                                   ItemId = this.ItemId,
                                   PluginId = this.PluginId,
                                   PluginVersion = this.PluginVersion,
                                   SerializedBlob = this.SerializedBlob,
                                   Timestamp = this.Timestamp,
                                   AnonymizedData = this.AnonymizedData,
                               };

        return clonedItem;
    }

    #endregion
}
