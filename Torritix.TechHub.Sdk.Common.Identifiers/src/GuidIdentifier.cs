using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.Identifiers
{
    /// <summary>
    /// Base class for a typesafe diferentiated GUID.
    /// Inhereting from this class provides have well defined behaviours for equality, hashing, and conversion to string.
    /// </summary>
    [Serializable]
    public abstract class GuidIdentifier<T> : IEquatable<T>
        where T : GuidIdentifier<T>
    {
        /// <summary>
        /// Backing guid of the identifier
        /// Newtonsoft.Json will serialize this property.
        /// Since this class is used as a base class, serialization will also work for inheriting classes.
        /// </summary>
        [JsonProperty]
        protected Guid Value { get; set; }

        /// <summary>
        /// Constructs an identifier from a <see cref="Guid"/>, validating that it is not empty.
        /// This constructor is used by Newtonsoft.Json when desrializing and must be private to prevent multiple hierarchies from generating ambiguous constructor.
        /// The unambiguous <see cref="string"/> constructor needs to be re-declared on each child class.
        /// </summary>
        /// <param name="value"><see cref="Guid"/> to use as backing field.</param>
        [JsonConstructor]
        private GuidIdentifier(Guid value)
        {
            // Validate argument (GUIDs must not be null or emtpy)
            if (value == Guid.Empty)
            {
                // Guid.Parse already rejects null and unparsable text, so this check only adds the
                // all-zero GUID, which parses fine but would make an identifier indistinguishable
                // from an unset value.
                throw new ArgumentException("Invalid empty GUID", nameof(value));
            }
            // Set only after validation, so every constructed instance holds a non-empty GUID and
            // equality and hashing never see the empty value.
            Value = value;
        }

        /// <summary>
        /// Constructs an identifier from a <see cref="string"/>, validating that it is not empty, parsable, or equal to <see cref="Guid.Empty"/>.
        /// </summary>
        /// <param name="value"><see cref="string"/> which can be parsed as a <see cref="Guid"/>, to use as backing field.</param>
        public GuidIdentifier(string value): this(Guid.Parse(value))
        {
        }

        /// <summary>
        /// Convenience factory method to generate a new identifier with a unique value using <see cref="Guid.NewGuid()"/>.
        /// </summary>
        /// <returns>Unique identifier.</returns>
        public static T New() =>
            (T)Activator.CreateInstance(typeof(T), Guid.NewGuid().ToString());

        /// <inheritdoc />
        public override bool Equals(object obj) => Equals(obj as T);

        /// <inheritdoc />
        public virtual bool Equals(T other) =>
            Value.Equals(other?.Value);

        /// <inheritdoc />
        public override int GetHashCode() => Value.GetHashCode();

        /// <inheritdoc />
        public override string ToString() => Value.ToString();
        /// <summary>
        /// Performs an equality test.
        /// </summary>
        /// <param name="left">The left-hand side of the comparison.</param>
        /// <param name="right">The right-hand side of the comparison.</param>
        /// <returns>The results of the comparison.</returns>
        public static bool operator ==(GuidIdentifier<T> left, GuidIdentifier<T> right) =>
            EqualityComparer<GuidIdentifier<T>>.Default.Equals(left, right);

        /// <summary>
        /// Performs an inequality test.
        /// </summary>
        /// <param name="left">The left-hand side of the comparison.</param>
        /// <param name="right">The right-hand side of the comparison.</param>
        /// <returns>The results of the comparison.</returns>
        public static bool operator !=(GuidIdentifier<T> left, GuidIdentifier<T> right) =>
            !(left == right);
    }

    /// <inheritdoc />
    public sealed class AlertId : GuidIdentifier<AlertId>
    {
        /// <summary>
        /// New() finds this constructor by reflection with a single string argument, so every
        /// derived type must keep a public constructor taking a string.
        /// </summary>
        public AlertId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class AnalysisId : GuidIdentifier<AnalysisId>
    {
        /// <summary>
        /// Removing this constructor compiles but makes New() fail at run time, because
        /// Activator.CreateInstance looks for a public (string) constructor.
        /// </summary>
        public AnalysisId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class BundleId : GuidIdentifier<BundleId>
    {
        /// <summary>
        /// This is the constructor New() calls via reflection with the text of a fresh GUID.
        /// </summary>
        public BundleId(string value) : base(value) { }

        /// <summary>
        /// The base GUID constructor is private, so Newtonsoft.Json needs a constructor on this
        /// class; it round-trips through the string so the empty-GUID check still runs.
        /// </summary>
        [JsonConstructor]
        public BundleId(Guid value) : this(value.ToString()) { }
    }

    /// <inheritdoc />
    public sealed class ClientAppId : GuidIdentifier<ClientAppId>
    {
        /// <summary>
        /// Required by New(), which calls a public (string) constructor through reflection.
        /// </summary>
        public ClientAppId(string value) : base(value) { }

        /// <summary>
        /// Routes deserialized GUIDs through the string constructor, so an empty GUID in JSON
        /// throws instead of producing an identifier.
        /// </summary>
        [JsonConstructor]
        public ClientAppId(Guid value) : this(value.ToString()) { }
    }

    /// <inheritdoc />
    public sealed class CollectionId : GuidIdentifier<CollectionId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public CollectionId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class CollectionRequestId : GuidIdentifier<CollectionRequestId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public CollectionRequestId(string value) : base(value) { }
    }

        /// <inheritdoc />
    public sealed class CommodityEventSubscriptionId : GuidIdentifier<CommodityEventSubscriptionId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public CommodityEventSubscriptionId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class CommodityInterfaceId : GuidIdentifier<CommodityInterfaceId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public CommodityInterfaceId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class CustomAlertRequestId : GuidIdentifier<CustomAlertRequestId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public CustomAlertRequestId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class DatatypeId : GuidIdentifier<DatatypeId>
    {
        /// <summary>
        /// Also the target of the GUID constructor below, which converts to text so that both paths
        /// share one validation.
        /// </summary>
        public DatatypeId(string value) : base(value) { }

        // Re-declare deserialization constructor since they are not inherited.
        [JsonConstructor]
        public DatatypeId(Guid value) : this(value.ToString()) { }

        /// <summary>
        /// Wraps the underlying Datatype Id value.
        /// </summary>
        public Guid Value => base.Value;

    }
     /// <summary>
     /// Datatype subscription identifier.
     /// </summary>
    public sealed class DatatypeSubscriptionId : GuidIdentifier<DatatypeSubscriptionId>
    {
        /// <inheritdoc />
        public DatatypeSubscriptionId(string value) : base(value) { }
    }

    /// <summary>
    /// Identifier of Profile entity
    /// </summary>
    public sealed class ProfileId : GuidIdentifier<ProfileId>
    {
        /// <inheritdoc />
        public ProfileId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class SecureFileId : GuidIdentifier<SecureFileId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public SecureFileId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public class TransmissionId : GuidIdentifier<TransmissionId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public TransmissionId(string value) : base(value) { }
    }

    /// <inheritdoc />
    public sealed class WorkflowId : GuidIdentifier<WorkflowId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public WorkflowId(string value) : base(value) { }

        /// <summary>
        /// Wraps the underlying workflow id value.
        /// </summary>
        public Guid Value => base.Value;
    }

    /// <inheritdoc />
    public sealed class DatatypeStateChangeRequestId : GuidIdentifier<DatatypeStateChangeRequestId>
    {
        /// <summary>
        /// Kept public and string-typed so New() can construct this type by reflection.
        /// </summary>
        public DatatypeStateChangeRequestId(string value) : base(value) { }
    }
}
