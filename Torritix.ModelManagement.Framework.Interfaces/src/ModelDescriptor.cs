/*
 * Describes a model by name, id, interface version and supported kinds as an immutable record that
 * Newtonsoft.Json builds through its constructor. Equality and hashing are rewritten so that the
 * kinds array is compared by its contents rather than by reference.
 */
using System;
using System.Linq;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces
{
    public record ModelDescriptor
    {
        [JsonConstructor]
        public ModelDescriptor(string name, ModelId modelId, InterfaceVersion version, ModelKind[] modelKind)
        {
            this.Name = name;
            this.ModelId = modelId;
            this.Version = version;
            this.SupportedModelKind = modelKind;
        }
        /// <summary>
        /// The model name in plain english.
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; private init; }

        /// <summary>
        /// The model's UUID.
        /// </summary>
        [JsonProperty("ModelId")]
        public ModelId ModelId { get; private init; }

        /// <summary>
        /// Gets the model interface version.
        /// </summary>
        [JsonProperty("Version")]
        public InterfaceVersion Version { get; private init; }

        /// <summary>
        /// Gets the model kinds this model supports.
        /// </summary>
        [JsonProperty("SupportedModelKind")]
        public ModelKind[] SupportedModelKind { get; private init; }

        /// <summary>
        /// Compares names, ids and versions with ==, then compares the kinds element by element in
        /// order. A null array counts as empty, so null and [] are equal, but [A, B] and [B, A] are
        /// not.
        /// </summary>
        public virtual bool Equals(ModelDescriptor? other)
        {
            if (other is null)
            {
                return false;
            }

            return this.Name == other.Name &&
            this.ModelId == other.ModelId &&
            this.Version == other.Version &&
            (SupportedModelKind ?? Array.Empty<ModelKind>()).SequenceEqual(other.SupportedModelKind ?? Array.Empty<ModelKind>());
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Starts from the hash of the three scalar fields and folds in each kind in order.
            // This matches the ordered, null-as-empty comparison in Equals, so equal descriptors
            // always get equal hashes.
            var hash = (this.Name, this.ModelId, this.Version).GetHashCode();
            foreach (var kind in this.SupportedModelKind ?? Array.Empty<ModelKind>())
            {
                hash = HashCode.Combine(hash, kind);
            }

            return hash;
        }
    }
}
