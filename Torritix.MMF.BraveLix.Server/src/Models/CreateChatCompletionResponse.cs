using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// Represents a chat completion response returned by model, based on the provided input.
    /// </summary>
    [DataContract]
    public class CreateChatCompletionResponse : IEquatable<CreateChatCompletionResponse>
    {
        /// <summary>
        /// The service tier used for processing the request. This field is only included if the &#x60;service_tier&#x60; parameter is specified in the request.
        /// </summary>
        /// <value>The service tier used for processing the request. This field is only included if the &#x60;service_tier&#x60; parameter is specified in the request.</value>
        [TypeConverter(typeof(CustomEnumConverter<ServiceTierEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ServiceTierEnum
        {
            /// <summary>
            /// Enum Scale for value: scale
            /// </summary>
            [EnumMember(Value = "scale")]
            Scale = 1,

            /// <summary>
            /// Enum Default for value: default
            /// </summary>
            [EnumMember(Value = "default")]
            Default = 2
        }

        /// <summary>
        /// Gets or Sets ServiceTier
        /// </summary>
        [DataMember(Name = "service_tier", EmitDefaultValue = false)]
        public ServiceTierEnum ServiceTier { get; set; }

        /// <summary>
        /// The object type, which is always &#x60;chat.completion&#x60;.
        /// </summary>
        /// <value>The object type, which is always &#x60;chat.completion&#x60;.</value>
        [TypeConverter(typeof(CustomEnumConverter<ObjectEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ObjectEnum
        {
            /// <summary>
            /// Enum ChatCompletion for value: chat.completion
            /// </summary>
            [EnumMember(Value = "chat.completion")]
            ChatCompletion = 1
        }

        /// <summary>
        /// The object type, which is always &#x60;chat.completion&#x60;.
        /// </summary>
        /// <value>The object type, which is always &#x60;chat.completion&#x60;.</value>
        [DataMember(Name = "object", EmitDefaultValue = true)]
        [Required]
        public ObjectEnum Object { get; set; }
        /// <summary>
        /// A unique identifier for the chat completion.
        /// </summary>
        /// <value>A unique identifier for the chat completion.</value>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        [Required]
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// A list of chat completion choices. Can be more than one if &#x60;n&#x60; is greater than 1.
        /// </summary>
        /// <value>A list of chat completion choices. Can be more than one if &#x60;n&#x60; is greater than 1.</value>
        [DataMember(Name = "choices", EmitDefaultValue = false)]
        [Required]
        public List<CreateChatCompletionResponseChoicesInner> Choices { get; set; }

        /// <summary>
        /// The Unix timestamp (in seconds) of when the chat completion was created.
        /// </summary>
        /// <value>The Unix timestamp (in seconds) of when the chat completion was created.</value>
        [DataMember(Name = "created", EmitDefaultValue = true)]
        [Required]
        public int Created { get; set; }

        /// <summary>
        /// The model used for the chat completion.
        /// </summary>
        /// <value>The model used for the chat completion.</value>
        [DataMember(Name = "model", EmitDefaultValue = false)]
        [Required]
        public string Model { get; set; } = string.Empty;

        /// <summary>
        /// Gets or Sets Usage
        /// </summary>
        [DataMember(Name = "usage", EmitDefaultValue = false)]
        public CompletionUsage Usage { get; set; }

        /// <summary>
        /// This fingerprint represents the backend configuration that the model runs with.  Can be used in conjunction with the &#x60;seed&#x60; request parameter to understand when backend changes have been made that might impact determinism. 
        /// </summary>
        /// <value>This fingerprint represents the backend configuration that the model runs with.  Can be used in conjunction with the &#x60;seed&#x60; request parameter to understand when backend changes have been made that might impact determinism. </value>
        [DataMember(Name = "system_fingerprint", EmitDefaultValue = false)]
        public string SystemFingerprint { get; set; } = string.Empty;

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateChatCompletionResponse other)
        {
            // A null other is never equal. Equals(object) relies on this too, because its as cast
            // turns an argument of another type into null.
            if (ReferenceEquals(null, other))
                return false;
            // The same instance skips the field walk, including the element-by-element Choices
            // compare.
            if (ReferenceEquals(this, other))
                return true;

            // Every property takes part here, so a new property must also go into GetHashCode, or
            // equal objects may hash apart. Since && binds tighter than ||, a null on one side
            // only is unequal. A null Choices list counts as empty, and choices must match in the
            // same order.
            return
                (Id == other.Id || Id != null && Id.Equals(other.Id)) &&
                (Choices ?? Enumerable.Empty<CreateChatCompletionResponseChoicesInner>()).SequenceEqual(other.Choices ?? Enumerable.Empty<CreateChatCompletionResponseChoicesInner>()) &&
                Created == other.Created &&
                (Model == other.Model || Model != null && Model.Equals(other.Model)) &&
                ServiceTier == other.ServiceTier &&
                (SystemFingerprint == other.SystemFingerprint || SystemFingerprint != null && SystemFingerprint.Equals(other.SystemFingerprint)) &&
                Object == other.Object &&
                (Usage == other.Usage || Usage != null && Usage.Equals(other.Usage));
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null argument, or one of another type, becomes null through the as cast and so
            // compares unequal.
            return Equals(obj as CreateChatCompletionResponse);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // HashCode is seeded randomly per process, so these values must not be stored or
            // compared across processes.
            HashCode hashCode = new HashCode();
            hashCode.Add(this.Id);
            // A null list adds nothing, just like an empty one. This keeps the hash in step with
            // Equals, which treats null Choices as empty.
            if (this.Choices != null)
            {
                foreach (var item in this.Choices)
                {
                    // Each choice adds its own value-based hash in list order, matching the
                    // ordered compare in Equals.
                    hashCode.Add(item);
                }
            }

            // Created is whole Unix seconds, so two replies built within the same second can still
            // be equal.
            hashCode.Add(this.Created);
            hashCode.Add(this.Model);
            hashCode.Add(this.ServiceTier);
            hashCode.Add(this.SystemFingerprint);
            hashCode.Add(this.Object);
            hashCode.Add(this.Usage);

            return hashCode.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateChatCompletionResponse left, CreateChatCompletionResponse right)
        {
            // This resolves to the static object.Equals, not to this operator, so it does not
            // recurse. Two nulls are equal, one null is not, and otherwise the instance Equals
            // decides.
            return Equals(left, right);
        }

        public static bool operator !=(CreateChatCompletionResponse left, CreateChatCompletionResponse right)
        {
            // This is the exact negation of ==, so the two operators never disagree.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
