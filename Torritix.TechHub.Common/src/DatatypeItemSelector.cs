using System.Text.Json.Serialization;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// Identifies the data to be included in the JSON file to transmit
    /// </summary>
    /// <remarks>
    /// The DatatypeItemSelector class identifies the data to be included in the JSON file to transmit
    /// It includes the Datatype and the ItemId of the data to be included in the JSON file.
    /// <br/>
    /// Both fields, the DataType and the ItemId, are required, so the constructor validates the provided
    /// arguments to ensure they are not null.
    /// If either of the arguments is null, it throws an ArgumentNullException.
    /// </remarks>
    [Serializable]
    public class DatatypeItemSelector : IEquatable<DatatypeItemSelector>
    {
        /// <summary>
        /// Gets or sets the datatype of the data to be included in the JSON file to transmit.
        /// </summary>
        /// <remarks>
        /// The Type represents the serialized datatype's class name.
        /// It is a TechHub DataType, like a  SMBIOS data type for example.
        /// </remarks>
        /// <value>
        /// A Type that identifies the datatype
        /// </value>
        public Type Datatype { get; set; }

        /// <summary>
        /// The ItemId identifies the item of the corresponding datatype that should be transmitted.
        /// </summary>
        /// <value>
        /// An ItemId instance.
        /// </value>
        /// <remarks>
        /// The ItemId property identifies the item of the corresponding datatype that should be transmitted.
        /// <br/>
        /// An ItemId includes a value, for example an asset tag, that can be used to quickly identify the item to transmit.
        /// <br/>
        /// This class provides static methods to construct items that should not be identified based on a particular value,
        /// for example the <see cref="ItemId.All"/> items method identifies all items of the datatype.
        /// </remarks>
        public ItemId ItemId { get; set; }

        // used by the serializer
        [JsonConstructor]
        private DatatypeItemSelector()
        {
        }

        /// <summary>
        /// Constructor - sets all items as the item to search for in the JSON file to transmit
        /// </summary>
        /// <param name="datatype">
        /// The type of the object to search for in the JSON file to transmit.
        /// It is a TechHub DataType, like a SMBIOS data type for example.
        /// </param>
        public DatatypeItemSelector(Type datatype)
            : this(datatype, ItemId.All)
        {
        }

        /// <summary>
        /// Constructor - sets the type to search for in the JSON file to transmit, as well as the item identifier for the datatype
        /// </summary>
        /// <param name="datatype">
        /// The type of the object to search for in the JSON file to transmit.
        /// It is a TechHub DataType, like a SMBIOS data type for example.
        /// </param>
        /// <param name="itemId">
        /// The item identifier for the data to search for in the JSON file to transmit.
        /// For example, it could be the Asset Tag to identify the item in a datatype like ComputerSystem, such as ItemId(TechHub.SMBIOS.ComputerSystem,AssetTag)
        /// </param>
        public DatatypeItemSelector(Type datatype, ItemId itemId)
        {
            Datatype = datatype;
            ItemId = itemId;

            // Runs after both assignments, so a null argument throws ArgumentNullException and no
            // instance is returned. The context is unused, so a default one is passed. The
            // one-argument constructor supplies ItemId.All, so there only Datatype can fail.
            ValidateRequiredFields(new());
        }

        /// <summary>
        /// Validate the fields that are required to be set, after deserialization is done
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized()]
        private void ValidateRequiredFields(System.Runtime.Serialization.StreamingContext context)
        {
            // Datatype is checked first, so when both are null the exception names Datatype. The
            // reported parameter name is the property name, not the constructor's lowercase
            // argument.
            if (Datatype == null)
            {
                throw new ArgumentNullException(nameof(Datatype));
            }
            if (ItemId == null)
            {
                throw new ArgumentNullException(nameof(ItemId));
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// The Equals method compares the DatatypeItemSelector instances for equality.
        /// It checks if the obj parameter is of type DatatypeItemSelector and then compares the Datatype and ItemId
        /// properties of both instances using their respective Equals methods.
        /// </remarks>
        public override bool Equals(object? obj)
        {
            // A null or non-selector object becomes null through "as", which the typed overload
            // turns into false. Instances of derived types still compare by the two properties.
            return Equals(obj as DatatypeItemSelector);
        }

        /// <summary>
        /// Determines whether the specified <see cref="DatatypeItemSelector"/> instance is equal to the current instance.
        /// </summary>
        /// <param name="other">The <see cref="DatatypeItemSelector"/> instance to compare with the current instance.</param>
        /// <returns><c>true</c> if the specified instance is equal to the current instance; otherwise, <c>false</c>.</returns>
        /// <remarks>
        /// The Equals method compares the Datatype and ItemId properties of the specified DatatypeItemSelector instance with the corresponding properties of the current instance.
        /// It checks if both instances have the same Datatype and ItemId values.
        /// </remarks>
        public bool Equals(DatatypeItemSelector? other)
        {
            // "other != null" uses the overloaded operator, which settles a null operand inside
            // object.Equals before calling back here, so it does not recurse. Both properties must
            // be non-null on this instance, as the constructors ensure.
            return other != null && Datatype.Equals(other.Datatype) && ItemId.Equals(other.ItemId);
        }

        /// <summary>
        /// Returns the hash code for the current object.
        /// </summary>
        /// <returns>The hash code.</returns>
        /// <remarks>
        /// The GetHashCode method computes a hash code for the current DatatypeItemSelector instance based on the values of its Datatype and ItemId properties.
        /// This can be useful for storing instances in a dictionary or other hash-based collections.
        /// </remarks>
        public override int GetHashCode()
        {
            // Hashes the same two properties Equals compares, so equal selectors get equal hash
            // codes. Don't change either property while the instance is a key in a dictionary or
            // set, since its hash would change and lookups would miss it.
            return HashCode.Combine(Datatype, ItemId);
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="left">The first object to compare.</param>
        /// <param name="right">The second object to compare.</param>
        /// <returns>
        /// <c>true</c> if the specified objects are equal; otherwise, <c>false</c>.<br />
        /// If both left and right are null, or if left and right point to the same object, then the return type will be true.<br />
        /// If left is null, or if right is null, the return type will be false.<br />
        /// </returns>
        /// <remarks>
        /// The equality operator (==) checks if the values of the two instances are equal.
        /// Use this method when you want value equality comparison rather than reference equality comparison.
        /// </remarks>
        public static bool operator ==(DatatypeItemSelector? left, DatatypeItemSelector? right)
        {
            // object.Equals returns true for the same reference, false if only one side is null,
            // and otherwise calls the virtual Equals. Writing left == right here would call this
            // operator again.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Determines whether the specified instances are not equal.
        /// </summary>
        /// <param name="left">The first instance to compare.</param>
        /// <param name="right">The second instance to compare.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="left"/> and <paramref name="right"/> are not equal; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// The inequality operator (!=) checks if the values of the two instances are not equal.
        /// This operator is useful for comparing instances for inequality without using the Equals method explicitly.
        /// </remarks>
        public static bool operator !=(DatatypeItemSelector? left, DatatypeItemSelector? right)
        {
            // Defined through ==, so the two operators always give opposite results.
            return !(left == right);
        }
    }
}
