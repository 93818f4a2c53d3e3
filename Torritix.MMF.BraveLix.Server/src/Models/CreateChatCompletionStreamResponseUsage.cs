using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// An optional field that will only be present when you set &#x60;stream_options: {\&quot;include_usage\&quot;: true}&#x60; in your request. When present, it contains a null value **except for the last chunk** which contains the token usage statistics for the entire request. 
    /// </summary>
    [DataContract]
    public class CreateChatCompletionStreamResponseUsage : IEquatable<CreateChatCompletionStreamResponseUsage>
    {
        /// <summary>
        /// Number of tokens in the generated completion.
        /// </summary>
        /// <value>Number of tokens in the generated completion.</value>
        [DataMember(Name = "completion_tokens", EmitDefaultValue = true)]
        [Required]
        public int CompletionTokens { get; set; }

        /// <summary>
        /// Number of tokens in the prompt.
        /// </summary>
        /// <value>Number of tokens in the prompt.</value>
        [DataMember(Name = "prompt_tokens", EmitDefaultValue = true)]
        [Required]
        public int PromptTokens { get; set; }

        /// <summary>
        /// Total number of tokens used in the request (prompt + completion).
        /// </summary>
        /// <value>Total number of tokens used in the request (prompt + completion).</value>
        [DataMember(Name = "total_tokens", EmitDefaultValue = true)]
        [Required]
        public int TotalTokens { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateChatCompletionStreamResponseUsage other)
        {
            // A null other is never equal.
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Each count is compared as stored. TotalTokens is not derived from the others, so 12
            // prompt and 30 completion tokens with a total of 41 differ from the same counts with
            // a total of 42.
            return 
                CompletionTokens == other.CompletionTokens &&
                PromptTokens == other.PromptTokens &&
                TotalTokens == other.TotalTokens;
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
            return Equals(obj as CreateChatCompletionStreamResponseUsage);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This uses the same three counts as Equals, so equal usages hash alike.
            return HashCode.Combine(CompletionTokens, PromptTokens, TotalTokens);
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateChatCompletionStreamResponseUsage left, CreateChatCompletionStreamResponseUsage right)
        {
            // This resolves to the static object.Equals, so a parent's Usage == other.Usage
            // compares counts and treats two nulls as equal.
            return Equals(left, right);
        }

        public static bool operator !=(CreateChatCompletionStreamResponseUsage left, CreateChatCompletionStreamResponseUsage right)
        {
            // This is the exact negation of ==.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
