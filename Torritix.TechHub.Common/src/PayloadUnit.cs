using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// Equality covers DatatypeId, Content, status name, DataClassificationId and ClientAppIds.
    /// Status is compared by name, not by instance.
    /// </summary>
    [Serializable]
    public class PayloadUnit : IEquatable<PayloadUnit>
    {
        /// <summary>
        /// The name of the datatype. 
        /// </summary>
        public DatatypeId DatatypeId
        {
            get;
            private init;
        }

        /// <summary>
        /// The list of <see cref="IDatatypeItem"/>s wrapped by this payload unit.
        /// </summary>
        public IReadOnlyList<IDatatypeItem> Content
        {
            get;
            private init;
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [JsonIgnore]
        public PayloadStatus Status
        {
            // Only the status name is serialized. After deserialization the instance is rebuilt
            // from that name on first read and then cached.
            get
            {
                // If we already have an actual status, we can just return that
                if (_actualStatus is not null)
                {
                    // The cached instance is either the one given to init or the one built earlier
                    // from the name.
                    return _actualStatus;
                }

                // Otherwise, we need to instantiate it. A unit whose Status was never set has no
                // name and reads as null, so that the callers' null checks (TransmissionData,
                // PayloadUnitExtensions) refuse it with their InvalidOperationException.
                PayloadStatus actualStatus = _statusName switch
                {
                    null => null!,
                    nameof(Success) => new Success(),
                    nameof(NotApplicable) => new NotApplicable(),
                    nameof(Failure) => new Failure(),
                    var unknown => throw new ArgumentException($"Cannot interpret status value {unknown}")
                };
                // A name that matches no case throws before reaching here, so nothing is cached
                // and every later read throws again.
                _actualStatus = actualStatus;

                return _actualStatus;
            }
            init
            {
                // A null status is rejected here, so the stored name is never null because of this
                // setter.
                ArgumentNullException.ThrowIfNull(value);
                // The name is the runtime type name, because PayloadStatus.ToString is sealed. For
                // example, new Failure() stores "Failure". A status type other than the three
                // below can be set, but it cannot be restored from its name.
                _statusName = value.ToString() ?? throw new InvalidOperationException($"{value}.ToString() returns null");
                _actualStatus = value;
            }
        }

        /// <summary>
        /// Gets or sets the data classification id.
        /// </summary>
        /// <value>
        /// The data classification id.
        /// </value>
        public DataClassificationId DataClassificationId
        {get; private init;}

        /// <summary>
        /// Defaults to DataClassificationId.NotClassified and no client app ids. Status stays
        /// unset.
        /// </summary>
        public PayloadUnit(
            DatatypeId datatypeId,
            IEnumerable<IDatatypeItem> content) : this(datatypeId, content, DataClassificationId.NotClassified, [])
        {
        }

        public IEnumerable<ClientAppId> ClientAppIds { get; private init; } = [];

        [JsonConstructor]
        public PayloadUnit(
            DatatypeId datatypeId,
            IEnumerable<IDatatypeItem> content,
            DataClassificationId dataClassificationId,
            IEnumerable<ClientAppId> clientAppIds)
        {
            DatatypeId = datatypeId;
            // Content is enumerated once and copied, so later changes to the source sequence do
            // not show. A null sequence throws.
            Content = content.ToList();
            DataClassificationId = dataClassificationId;
            // A missing or null list, such as one absent from JSON, becomes empty.
            ClientAppIds = clientAppIds ?? [];
        }


        /// <summary>
        /// Determines whether the specified <see cref="PayloadUnit" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="PayloadUnit" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(PayloadUnit? other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            bool datatypeIdEquals = Equals(DatatypeId, other.DatatypeId);
            // Items are compared in order using each item's own Equals, so the same items in a
            // different order are not equal.
            bool contentEquals = ReferenceEquals(Content, other.Content) || Content?.SequenceEqual(other.Content) == true;
            // Comparing names means two units holding separate Success instances are equal. Two
            // units with no status set are also equal here.
            bool statusEquals = Equals(_statusName, other._statusName);
            bool dataClassificationIdEquals = Equals(DataClassificationId, other.DataClassificationId);
            // The comparison depends on order and enumerates both sequences.
            bool clientAppIdsEquals = ReferenceEquals(ClientAppIds, other.ClientAppIds) || (ClientAppIds?.SequenceEqual(other.ClientAppIds) == true);

            return datatypeIdEquals
                && contentEquals
                && statusEquals
                && dataClassificationIdEquals
                && clientAppIdsEquals;
        }

        /// <inheritdoc />
        public override bool Equals(object? obj) => Equals(obj as PayloadUnit);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(DatatypeId, Content?.Count, _statusName, DataClassificationId);

        /// <summary>
        /// Represents a sucessful <see cref="PayloadStatus"/>.
        /// </summary>
        [Serializable]
        public class Success : PayloadStatus
        {
            [JsonConstructor]
            public Success()
            {
            }

            /// <inheritdoc />
            public override bool Equals(PayloadStatus other)
            {
                // The type test means any subclass of Success also counts as equal.
                return other != null && other is Success;
            }
        }

        /// <summary>
        /// Represents a not-applicable <see cref="PayloadStatus"/>.
        /// </summary>
        [Serializable]
        public class NotApplicable : PayloadStatus
        {
            [JsonConstructor]
            public NotApplicable()
            {
            }

            /// <inheritdoc />
            public override bool Equals(PayloadStatus other)
            {
                return other != null && other is NotApplicable;
            }
        }

        /// <summary>
        /// Represents a failure <see cref="PayloadStatus"/>.
        /// </summary>
        [Serializable]
        public class Failure : PayloadStatus
        {
            [JsonConstructor]
            public Failure()
            {
            }

            /// <inheritdoc />
            public override bool Equals(PayloadStatus other)
            {
                return other != null && other is Failure;
            }
        }


        /// <summary>
        /// This is the only status state that is serialized, under the JSON name "StatusName".
        /// </summary>
        [JsonProperty("StatusName")]
        private string _statusName;

        /// <summary>
        /// This is rebuilt lazily from _statusName by the Status getter.
        /// </summary>
        [JsonIgnore]
        private PayloadStatus _actualStatus;

        /// <summary>
        /// Represents a payload status.
        /// </summary>
        public abstract class PayloadStatus : IEquatable<PayloadStatus>
        {
            public abstract bool Equals(PayloadStatus other);

            /// <summary>
            /// The ToString is sealed so the name stored in _statusName always equals the runtime
            /// type name. The Status getter depends on that to rebuild the instance.
            /// </summary>
            public sealed override string ToString() => GetType().Name;
        }
    }
}
