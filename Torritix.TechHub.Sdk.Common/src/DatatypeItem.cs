/*
 * Defines two base classes for items that carry a datatype payload with an item id, timestamp,
 * plugin id and version. The generic form keeps a protobuf message and exposes it to JSON as a
 * byte blob, rebuilding the message from the blob on deserialization, while plugin id and version
 * are serialized as strings. The non-generic form stores the blob directly and marks an empty item
 * with a one-byte sentinel blob that IsEmpty compares by content.
 */
using System.Collections;
using System.IO;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Google.Protobuf;
using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common;

public abstract class DatatypeItem<T> : IDatatypeItem, ISecureFilesystemItemProvider
    where T : class, IMessage<T>, new()
{
    T Value;

    [JsonProperty("PluginId")]
    private string _pluginId = null!;

    [JsonProperty("PluginVersion")]
    private string _pluginVersion = null!;

    private DateTimeOffset _timestamp = DateTimeOffset.Now;

    [JsonProperty("ItemId")]
    public ItemId ItemId { get; init; }

    [JsonProperty("Timestamp")]
    public DateTimeOffset Timestamp
    {
        get => _timestamp;
        // Values for which IsUtc holds are converted to local time; others keep the offset they
        // were given.
        init => _timestamp = value.IsUtc() ? value.ToLocalTime() : value;
    }

    [JsonProperty("SerializedBlob")]
    public byte[] SerializedBlob
    {
        // The blob is produced afresh from the current message on every read.
        get => Value.ToByteArray();
        init
        {
            using MemoryStream s = new(value);
            // Parses the blob into a new message instance, so a JSON round trip restores Value.
            var message = new T();
            message.MergeFrom(s);
            Value = message;
        }
    }

    [JsonIgnore]
    public Guid PluginId
    {
        // Parses the stored string on each read, so reading before a value was set throws.
        get => new(_pluginId);
        set => _pluginId = value.ToString();
    }

    [JsonIgnore]
    public Version PluginVersion
    {
        get => new(_pluginVersion);
        set => _pluginVersion = value.ToString();
    }

    [JsonIgnore]
    IEnumerable<SecureFilesystemItem>? ISecureFilesystemItemProvider.SecureFilesystemItems
    {
        get => (Value as ISecureFilesystemItemProvider)?.SecureFilesystemItems;
        set => throw new NotImplementedException("Invalid Operation!");
    }

    [JsonProperty("AnonymizedData")]
    public bool AnonymizedData { get; set; }

    [JsonConstructor]
    protected DatatypeItem()
    {
    }

    public DatatypeItem(T value, ItemId itemId, DateTimeOffset timestamp)
    {
        ArgumentNullException.ThrowIfNull(value);

        Value = value;

        // An id with IsAll set is rejected because an item describes one specific entry.
        if (itemId.IsAll)
        {
            throw new ArgumentException($"Must be a specific Item, not all of them", nameof(itemId));
        }

        ItemId = itemId;
        Timestamp = timestamp;
    }
}

public abstract class DatatypeItem : IDatatypeItem
{
    /// <summary>
    /// Sentinel blob; IsEmpty compares contents, not references, so a deserialized copy of it still
    /// counts as empty.
    /// </summary>
    private static readonly byte[] EmptyBlob = [0xFF];

    public ItemId ItemId { get; init; }

    public Guid PluginId { get; set; }

    public Version PluginVersion { get; set; }

    private DateTimeOffset _timestamp = DateTimeOffset.Now;

    public DateTimeOffset Timestamp
    {
        get => _timestamp;
        init => _timestamp = value.IsUtc() ? value.ToLocalTime() : value;
    }

    public byte[] SerializedBlob { get; init; }

    public static TDatatype Empty<TDatatype>(ItemId itemId, DateTimeOffset timestamp)
        where TDatatype : DatatypeItem, new()
    {
        return new()
        {
            ItemId = itemId,
            Timestamp = timestamp,
            SerializedBlob = EmptyBlob
        };
    }

    public static bool IsEmpty<TDatatype>(TDatatype item)
        where TDatatype : IDatatypeItem
    {
        return StructuralComparisons.StructuralEqualityComparer.Equals(EmptyBlob, item.SerializedBlob);
    }

    public bool AnonymizedData { get; set; }

    protected DatatypeItem()
    {
    }
}
