/*
 * Wraps a dictionary from model identifiers to descriptors as a read-only record that compares by
 * value. Lookups and enumeration forward to the inner dictionary. Newtonsoft.Json writes the
 * record as a list of key-value pairs, and the nested converter rebuilds the dictionary from that
 * list through the internal constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Torritix.ModelManagement.Framework.Interfaces;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Middleware;

[JsonConverter(typeof(ModelDescriptorsConverter))]
public record ModelDescriptors : IReadOnlyDictionary<ModelIdentifier, ModelDescriptor>
{
    private readonly Dictionary<ModelIdentifier, ModelDescriptor> _modelDescriptors;

    [JsonConstructor]
    internal ModelDescriptors(List<KeyValuePair<ModelIdentifier, ModelDescriptor>> modelDescriptors)
    {
        // Copies the list into a new dictionary, and a duplicated identifier makes the Dictionary
        // constructor throw.
        _modelDescriptors = new Dictionary<ModelIdentifier, ModelDescriptor>(modelDescriptors);
    }

    /// <summary>
    /// Keeps the given dictionary itself, so any later change the caller makes to it shows through
    /// this instance.
    /// </summary>
    public ModelDescriptors(Dictionary<ModelIdentifier, ModelDescriptor> modelDescriptors) { _modelDescriptors = modelDescriptors; }

    public static ModelDescriptors Empty() => new(new Dictionary<ModelIdentifier, ModelDescriptor>());

    public IEnumerator<KeyValuePair<ModelIdentifier, ModelDescriptor>> GetEnumerator() =>
        _modelDescriptors.GetEnumerator();

    public bool TryGetValue(ModelIdentifier key, [MaybeNullWhen(false)] out ModelDescriptor value) =>
        _modelDescriptors.TryGetValue(key, out value);

    public ModelDescriptor this[ModelIdentifier key] => _modelDescriptors[key];
    public IEnumerable<ModelIdentifier> Keys => _modelDescriptors.Keys;

    public IEnumerable<ModelDescriptor> Values => _modelDescriptors.Values;
    public int Count => _modelDescriptors.Count;
    public bool ContainsKey(ModelIdentifier key) => _modelDescriptors.ContainsKey(key);
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _modelDescriptors.GetEnumerator();

    public virtual bool Equals(ModelDescriptors? other)
    {
        if (other is null)
        {
            return false;
        }

        // The comparison is order-sensitive, so two instances holding the same pairs in a
        // different enumeration order compare unequal. Each pair is compared with the default
        // equality of its key and its descriptor.
        return _modelDescriptors.SequenceEqual(other._modelDescriptors);
    }

    public override int GetHashCode()
    {
        var hash = new HashCode();
        // Pairs are hashed in enumeration order, which matches the ordered comparison in Equals.
        foreach (var pair in _modelDescriptors)
        {
            hash.Add(pair);
        }
        return hash.ToHashCode();
    }

    #region custom serialization
    internal class ModelDescriptorsConverter : JsonConverter<ModelDescriptors>
    {
        public override ModelDescriptors? ReadJson(JsonReader reader, Type objectType,
            ModelDescriptors? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            var modelDescriptors =
                serializer.Deserialize<List<KeyValuePair<ModelIdentifier, ModelDescriptor>>>(reader);

            if (modelDescriptors is null)
            {
                // A JSON null gives a null instance rather than Empty().
                return null;
            }

            return new ModelDescriptors(modelDescriptors);
        }

        public override void WriteJson(JsonWriter writer, ModelDescriptors? value, JsonSerializer serializer)
        {
            if (value is null)
            {
                writer.WriteNull();
                return;
            }

            // Writes the pairs as a list, which is the shape ReadJson expects.
            serializer.Serialize(writer, value.ToList());
        }
    }

    #endregion
}
