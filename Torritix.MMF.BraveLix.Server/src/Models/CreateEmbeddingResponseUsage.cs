using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// The usage information for the request.
    /// </summary>
    [DataContract]
    public class CreateEmbeddingResponseUsage : IEquatable<CreateEmbeddingResponseUsage>
    {
        /// <summary>
        /// The number of tokens used by the prompt.
        /// </summary>
        /// <value>The number of tokens used by the prompt.</value>
        [DataMember(Name = "prompt_tokens", EmitDefaultValue = true)]
        [Required]
        public int PromptTokens { get; set; }

        /// <summary>
        /// The total number of tokens used by the request.
        /// </summary>
        /// <value>The total number of tokens used by the request.</value>
        [DataMember(Name = "total_tokens", EmitDefaultValue = true)]
        [Required]
        public int TotalTokens { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateEmbeddingResponseUsage other)
        {
            // A null other is never equal.
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // No completion count is kept here, and both counts are compared as stored. For
            // example, prompt 8 with total 8 differs from prompt 8 with total 9.
            return 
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
            return Equals(obj as CreateEmbeddingResponseUsage);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This uses the same two counts as Equals, so equal usages hash alike.
            return HashCode.Combine(PromptTokens, TotalTokens);
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateEmbeddingResponseUsage left, CreateEmbeddingResponseUsage right)
        {
            // This resolves to the static object.Equals, so a parent's Usage == other.Usage
            // compares counts and treats two nulls as equal.
            return Equals(left, right);
        }

        public static bool operator !=(CreateEmbeddingResponseUsage left, CreateEmbeddingResponseUsage right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
