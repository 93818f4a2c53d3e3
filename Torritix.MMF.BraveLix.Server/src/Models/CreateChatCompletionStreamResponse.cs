using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// Represents a streamed chunk of a chat completion response returned by the model, based on the provided input. 
    /// </summary>
    [DataContract]
    public class CreateChatCompletionStreamResponse : IEquatable<CreateChatCompletionStreamResponse>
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
        /// The object type, which is always &#x60;chat.completion.chunk&#x60;.
        /// </summary>
        /// <value>The object type, which is always &#x60;chat.completion.chunk&#x60;.</value>
        [TypeConverter(typeof(CustomEnumConverter<ObjectEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ObjectEnum
        {
            /// <summary>
            /// Enum ChatCompletionChunkEnum for value: chat.completion.chunk
            /// </summary>
            [EnumMember(Value = "chat.completion.chunk")]
            ChatCompletionChunkEnum = 1
        }

        /// <summary>
        /// The object type, which is always &#x60;chat.completion.chunk&#x60;.
        /// </summary>
        /// <value>The object type, which is always &#x60;chat.completion.chunk&#x60;.</value>
        [DataMember(Name = "object", EmitDefaultValue = true)]
        [Required]
        public ObjectEnum Object { get; set; }
        /// <summary>
        /// A unique identifier for the chat completion. Each chunk has the same ID.
        /// </summary>
        /// <value>A unique identifier for the chat completion. Each chunk has the same ID.</value>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        [Required]
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// A list of chat completion choices. Can contain more than one elements if &#x60;n&#x60; is greater than 1. Can also be empty for the last chunk if you set &#x60;stream_options: {\&quot;include_usage\&quot;: true}&#x60;. 
        /// </summary>
        /// <value>A list of chat completion choices. Can contain more than one elements if &#x60;n&#x60; is greater than 1. Can also be empty for the last chunk if you set &#x60;stream_options: {\&quot;include_usage\&quot;: true}&#x60;. </value>
        [DataMember(Name = "choices", EmitDefaultValue = false)]
        [Required]
        public List<CreateChatCompletionStreamResponseChoicesInner> Choices { get; set; }

        /// <summary>
        /// The Unix timestamp (in seconds) of when the chat completion was created. Each chunk has the same timestamp.
        /// </summary>
        /// <value>The Unix timestamp (in seconds) of when the chat completion was created. Each chunk has the same timestamp.</value>
        [DataMember(Name = "created", EmitDefaultValue = true)]
        [Required]
        public int Created { get; set; }

        /// <summary>
        /// The model to generate the completion.
        /// </summary>
        /// <value>The model to generate the completion.</value>
        [DataMember(Name = "model", EmitDefaultValue = false)]
        [Required]
        public string Model { get; set; } = string.Empty;

        /// <summary>
        /// This fingerprint represents the backend configuration that the model runs with. Can be used in conjunction with the &#x60;seed&#x60; request parameter to understand when backend changes have been made that might impact determinism. 
        /// </summary>
        /// <value>This fingerprint represents the backend configuration that the model runs with. Can be used in conjunction with the &#x60;seed&#x60; request parameter to understand when backend changes have been made that might impact determinism. </value>
        [DataMember(Name = "system_fingerprint", EmitDefaultValue = false)]
        public string SystemFingerprint { get; set; }

        /// <summary>
        /// Gets or Sets Usage
        /// </summary>
        [DataMember(Name = "usage", EmitDefaultValue = false)]
        public CreateChatCompletionStreamResponseUsage Usage { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateChatCompletionStreamResponse other)
        {
            // A null other is never equal. Equals(object) relies on this for arguments of other
            // types.
            if (ReferenceEquals(null, other))
                return false;
            // The same instance skips the element-by-element Choices compare.
            if (ReferenceEquals(this, other))
                return true;

            // Every property takes part, so keep this in step with GetHashCode. A null Choices
            // list counts as empty, so a last chunk with no choices equals one with a null list
            // when the rest match. Usage == other.Usage goes through the usage type's own
            // operator, which compares token counts, and two null Usage values are equal. Since &&
            // binds tighter than ||, a null on one side only is unequal.
            return 
                (Id == other.Id || Id != null && Id.Equals(other.Id)) &&
                (Choices ?? Enumerable.Empty<CreateChatCompletionStreamResponseChoicesInner>()).SequenceEqual(other.Choices ?? Enumerable.Empty<CreateChatCompletionStreamResponseChoicesInner>()) &&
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
            // The as cast turns a null or foreign-typed argument into null, which the typed
            // overload rejects.
            return Equals(obj as CreateChatCompletionStreamResponse);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // HashCode is seeded randomly per process, so these values must not be persisted or
            // sent between processes.
            HashCode hashCode = new HashCode();
            hashCode.Add(this.Id);
            // A null list adds nothing, the same as an empty one, matching Equals.
            if (this.Choices != null)
            {
                foreach (var item in this.Choices)
                {
                    // Choices are hashed in list order, as Equals compares them in order.
                    hashCode.Add(item);
                }
            }

            // Created is whole Unix seconds, so chunks of one completion built within the same
            // second can hash and compare alike.
            hashCode.Add(this.Created);
            hashCode.Add(this.Model);
            hashCode.Add(this.ServiceTier);
            hashCode.Add(this.SystemFingerprint);
            hashCode.Add(this.Object);
            // Usage hashes by its three token counts, consistent with its value-based Equals.
            hashCode.Add(this.Usage);

            return hashCode.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateChatCompletionStreamResponse left, CreateChatCompletionStreamResponse right)
        {
            // This resolves to the static object.Equals, so there is no recursion. Two nulls are
            // equal and one null is not.
            return Equals(left, right);
        }

        public static bool operator !=(CreateChatCompletionStreamResponse left, CreateChatCompletionStreamResponse right)
        {
            // This is the exact negation of ==.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
