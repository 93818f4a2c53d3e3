using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// CreateChatCompletionResponseChoicesInner
    /// </summary>
    [DataContract]
    public class CreateChatCompletionResponseChoicesInner : IEquatable<CreateChatCompletionResponseChoicesInner>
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
        /// Gets or Sets Message
        /// </summary>
        [DataMember(Name = "message", EmitDefaultValue = false)]
        [Required]
        public ChatCompletionResponseMessage Message { get; set; }

        /// <summary>
        /// Gets or Sets Logprobs
        /// </summary>
        [DataMember(Name = "logprobs", EmitDefaultValue = false)]
        [Required]
        public CreateChatCompletionResponseChoicesInnerLogprobs Logprobs { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateChatCompletionResponseChoicesInner other)
        {
            // A null other is never equal. Equals(object) relies on this for arguments of other
            // types.
            if (ReferenceEquals(null, other))
                return false;
            // The same instance skips comparing Message and Logprobs.
            if (ReferenceEquals(this, other))
                return true;

            // FinishReason is nullable and compared lifted: two nulls are equal, a null against a
            // value is not. Index is a plain number, so choices at the same position with equal
            // content are equal even when they come from different replies. Message and Logprobs
            // count as equal when both are null.
            return 
                FinishReason == other.FinishReason &&
                Index == other.Index &&
                (Message == other.Message || Message != null && Message.Equals(other.Message)) &&
                (Logprobs == other.Logprobs || Logprobs != null && Logprobs.Equals(other.Logprobs));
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
            return Equals(obj as CreateChatCompletionResponseChoicesInner);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This uses the same four members as Equals, so equal choices hash alike, and a null
            // member hashes as zero. Keep both lists of members in step when adding a property.
            // Logprobs hashes by walking its token lists, so the cost grows with the token count.
            return HashCode.Combine(FinishReason, Index, Message, Logprobs);
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateChatCompletionResponseChoicesInner left, CreateChatCompletionResponseChoicesInner right)
        {
            // This resolves to the static object.Equals, which handles nulls and identity before
            // the instance Equals, so this operator never calls itself.
            return Equals(left, right);
        }

        public static bool operator !=(CreateChatCompletionResponseChoicesInner left, CreateChatCompletionResponseChoicesInner right)
        {
            // This is the exact negation of ==.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
