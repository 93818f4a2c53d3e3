using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.Identifiers
{
    /// <summary>
    /// Associates a String with a GUID.
    /// This is used to subscribe to a subset of the items in the repository.
    /// Holds an empty value when referring to all items. Similar in this respect to UUIDs.
    /// </summary>
    [Serializable]
    public sealed class ItemId : IEquatable<ItemId>
    {
        /// <summary>
        /// Backing field of the itemID. Newtonsoft.Json will serialize this property.
        /// If desrialized value is null, then the property returns an empty string.
        /// </summary>
        [JsonProperty]
        private string Value
        {
            // Falling back to empty means a null from the constructor or from JSON reads as "all
            // items", and comparisons and hashing never see null.
            get => _value ?? string.Empty;
            // Stores null as given; the getter is what turns it into empty.
            set => _value = value;
        }

        /// <summary>
        /// Backing field for <see cref="Value"/>.
        /// Marked with JsonIgnore so it is not serialized alongside <see cref="Value"/>.
        /// </summary>
        [JsonIgnore]
        private string _value = string.Empty;

        /// <summary>
        /// Constructs an identifier from a string, and validates against blank (not null but empty or whitespace) identifiers.
        /// This constructor is used by Newtonsoft.Json when deserializing and handles single values (used by endpoints)
        /// as well as collections (used globaly).
        /// </summary>
        /// <param name="value">Backing field of identifier.</param>
        [JsonConstructor]
        public ItemId(string value)
        {
            // Null and exactly empty both pass and mean "all items", while text of only
            // whitespace, such as "  ", is rejected so it cannot be mistaken for a specific item.
            if (!string.IsNullOrEmpty(value) && string.IsNullOrWhiteSpace(value))
            {
                // Thrown for whitespace-only input such as " " or "\t"; a value like " a " is
                // accepted unchanged, without trimming.
                throw new ArgumentException("Must be empty or contain non-whitespace characters.", nameof(value));
            }
            // Goes through the property setter, so a null argument is kept as null in the field
            // and only reads back as empty.
            Value = value;
        }

        /// <summary>
        /// Returns whether the identifier is specific to a single item. Consumers must use separate logic
        /// according to the subscription level (i.e. {Repository} vs {Repository, DatatypeId} vs {Repository, DatatypeId, ItemId}).
        /// </summary>
        [JsonIgnore]
        public bool IsSpecific => Value != string.Empty;

        /// <summary>
        /// Returns whether the identifier subscribes to the all the items in a repository, a datatype in a repository,
        /// or an item in a repository, depending on consumer contextual usage (i.e. {Repository} vs {Repository, DatatypeId} vs {Repository, DatatypeId, ItemId}).
        /// </summary>
        [JsonIgnore]
        public bool IsAll => !IsSpecific;

        /// <summary>
        /// Compares based on case-sensitive <see cref="string"/> equality.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True if both values are equal by case-sensitive <see cref="string"/> equality.</returns>
        public bool EqualsCaseSensitive(ItemId other)
        {
            // The invariant-culture ordinal-free compare is used here with ignoreCase false; the
            // == operator and Equals ignore case, so call this where "Abc" and "abc" must differ.
            return other != null && string.Compare(Value, other.Value, false, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>
        /// Compares based on <see cref="Value"/>, but case insensitive to produce a better user experience.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ItemId other) => other != null && string.Compare(Value, other.Value, true, CultureInfo.InvariantCulture) == 0;

        /// <inheritdoc />
        public override int GetHashCode() => Value.ToUpperInvariant().GetHashCode();

        /// <inheritdoc />
        public override string ToString() => Value;

        /// <inheritdoc />
        public override bool Equals(object obj) => Equals(obj as ItemId);

        /// <summary>
        /// Performs an equality comparison.
        /// </summary>
        /// <param name="left">The left-hand side of the comparison.</param>
        /// <param name="right">The right-hand side of the comparison.</param>
        public static bool operator ==(ItemId left, ItemId right) =>
            EqualityComparer<ItemId>.Default.Equals(left, right);

        /// <summary>
        /// Performs an inequality comparison.
        /// </summary>
        /// <param name="left">The left-hand side of the comparison.</param>
        /// <param name="right">The right-hand side of the comparison.</param>
        public static bool operator !=(ItemId left, ItemId right) => !(left == right);

        /// <summary>
        /// Returns an ItemsId representing all the items in a context. Use descretion to determine what "all the items" mean.
        ///
        /// In some circumstances, this means all of the items in a repository.
        /// In other circumstances, this means all of the items in for a datatype in a repository.
        /// In other circumstances, this means all of the items in a dataset.
        /// 
        /// </summary>
        public static readonly ItemId All = new ItemId(string.Empty);

        /// <summary>
        /// The same as <see cref="All"/>.
        /// </summary>
        public static readonly ItemId Wildcard = All;
    }
}
