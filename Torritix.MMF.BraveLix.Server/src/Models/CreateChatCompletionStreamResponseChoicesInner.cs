using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// CreateChatCompletionStreamResponseChoicesInner
    /// </summary>
    [DataContract]
    public class CreateChatCompletionStreamResponseChoicesInner : IEquatable<CreateChatCompletionStreamResponseChoicesInner>
    {
        /// <summary>
        /// The reason the model stopped generating tokens. This will be &#x60;stop&#x60; if the model hit a natural stop point or a provided stop sequence, &#x60;length&#x60; if the maximum number of tokens specified in the request was reached, &#x60;content_filter&#x60; if content was omitted due to a flag from our content filters, &#x60;tool_calls&#x60; if the model called a tool, or &#x60;function_call&#x60; (deprecated) if the model called a function. 
        /// </summary>
        /// <value>The reason the model stopped generating tokens. This will be &#x60;stop&#x60; if the model hit a natural stop point or a provided stop sequence, &#x60;length&#x60; if the maximum number of tokens specified in the request was reached, &#x60;content_filter&#x60; if content was omitted due to a flag from our content filters, &#x60;tool_calls&#x60; if the model called a tool, or &#x60;function_call&#x60; (deprecated) if the model called a function. </value>
        [TypeConverter(typeof(CustomEnumConverter<FinishReasonEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum FinishReasonEnum
        {
            /// <summary>
            /// Enum Stop for value: stop
            /// </summary>
            [EnumMember(Value = "stop")]
            Stop = 1,

            /// <summary>
            /// Enum Length for value: length
            /// </summary>
            [EnumMember(Value = "length")]
            Length = 2,

            /// <summary>
            /// Enum ToolCalls for value: tool_calls
            /// </summary>
            [EnumMember(Value = "tool_calls")]
            ToolCalls = 3,

            /// <summary>
            /// Enum ContentFilter for value: content_filter
            /// </summary>
            [EnumMember(Value = "content_filter")]
            ContentFilter = 4,

            /// <summary>
            /// Enum FunctionCall for value: function_call
            /// </summary>
            [EnumMember(Value = "function_call")]
            FunctionCall = 5
        }

        /// <summary>
        /// The reason the model stopped generating tokens. This will be &#x60;stop&#x60; if the model hit a natural stop point or a provided stop sequence, &#x60;length&#x60; if the maximum number of tokens specified in the request was reached, &#x60;content_filter&#x60; if content was omitted due to a flag from our content filters, &#x60;tool_calls&#x60; if the model called a tool, or &#x60;function_call&#x60; (deprecated) if the model called a function. 
        /// </summary>
        /// <value>The reason the model stopped generating tokens. This will be &#x60;stop&#x60; if the model hit a natural stop point or a provided stop sequence, &#x60;length&#x60; if the maximum number of tokens specified in the request was reached, &#x60;content_filter&#x60; if content was omitted due to a flag from our content filters, &#x60;tool_calls&#x60; if the model called a tool, or &#x60;function_call&#x60; (deprecated) if the model called a function. </value>
        [DataMember(Name = "finish_reason", EmitDefaultValue = true)]
        [Required]
        public FinishReasonEnum? FinishReason { get; set; }

        /// <summary>
        /// Gets or Sets Index
        /// </summary>
        [DataMember(Name = "index", EmitDefaultValue = true)]
        [Required]
        public int Index { get; set; }

        /// <summary>
        /// Gets or Sets Logprobs
        /// </summary>
        [DataMember(Name = "logprobs", EmitDefaultValue = false)]
        public CreateChatCompletionResponseChoicesInnerLogprobs Logprobs { get; set; }

        /// <summary>
        /// Gets or Sets Delta
        /// </summary>
        [DataMember(Name = "delta", EmitDefaultValue = false)]
        [Required]
        public ChatCompletionStreamResponseDelta Delta { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateChatCompletionStreamResponseChoicesInner other)
        {
            // A null other is never equal. Equals(object) relies on this for arguments of other
            // types.
            if (ReferenceEquals(null, other))
                return false;
            // The same instance skips comparing Logprobs and Delta.
            if (ReferenceEquals(this, other))
                return true;

            // Logprobs is optional here, and null on both sides counts as equal. The same holds
            // for Delta. FinishReason is nullable and compared lifted, so a chunk with no finish
            // reason yet differs from one that carries a value. Index is compared as a plain
            // number.
            return 
                (Logprobs == other.Logprobs || Logprobs != null && Logprobs.Equals(other.Logprobs)) &&
                (Delta == other.Delta || Delta != null && Delta.Equals(other.Delta)) &&
                FinishReason == other.FinishReason &&
                Index == other.Index;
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
            return Equals(obj as CreateChatCompletionStreamResponseChoicesInner);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This uses the same four members as Equals, and a null member hashes as zero. Keep
            // both in step when adding a property.
            return HashCode.Combine(Logprobs, Delta, FinishReason, Index);
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateChatCompletionStreamResponseChoicesInner left, CreateChatCompletionStreamResponseChoicesInner right)
        {
            // This resolves to the static object.Equals, which handles nulls and identity first,
            // so this operator never calls itself.
            return Equals(left, right);
        }

        public static bool operator !=(CreateChatCompletionStreamResponseChoicesInner left, CreateChatCompletionStreamResponseChoicesInner right)
        {
            // This is the exact negation of ==.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
