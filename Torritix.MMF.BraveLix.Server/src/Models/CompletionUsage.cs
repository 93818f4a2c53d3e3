using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{ 
    /// <summary>
    /// Usage statistics for the completion request.
    /// </summary>
    [DataContract]
    public class CompletionUsage :  System.IEquatable<CompletionUsage>
    { 
        /// <summary>
        /// Number of tokens in the generated completion.
        /// </summary>
        [Required]
        [DataMember(Name="completion_tokens", EmitDefaultValue=true)]
        public int CompletionTokens { get; set; }
        /// <summary>
        /// Number of tokens in the prompt.
        /// </summary>
        [Required]
        [DataMember(Name="prompt_tokens", EmitDefaultValue=true)]
        public int PromptTokens { get; set; }
        /// <summary>
        /// Total number of tokens used in the request (prompt + completion).
        /// </summary>
        [Required]
        [DataMember(Name="total_tokens", EmitDefaultValue=true)]
        public int TotalTokens { get; set; }
        /// <summary>
        /// Gets or Sets CompletionTokensDetails
        /// </summary>
        [DataMember(Name="completion_tokens_details", EmitDefaultValue=false)]
        public CompletionUsageCompletionTokensDetails CompletionTokensDetails { get; set; }
        /// <summary>
        /// Gets or Sets PromptTokensDetails
        /// </summary>
        [DataMember(Name="prompt_tokens_details", EmitDefaultValue=false)]
        public CompletionUsagePromptTokensDetails PromptTokensDetails { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CompletionUsage other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each count is compared on its own, and nothing here checks that TotalTokens equals
            // PromptTokens + CompletionTokens. For example, 12 + 30 with TotalTokens 42 and the
            // same counts with TotalTokens 41 are two unequal values. Detail objects compare by
            // their value-based Equals, and two nulls are equal.
            return 
                (
                    CompletionTokens == other.CompletionTokens ||
                    CompletionTokens.Equals(other.CompletionTokens)
                ) && 
                (
                    PromptTokens == other.PromptTokens ||
                    PromptTokens.Equals(other.PromptTokens)
                ) && 
                (
                    TotalTokens == other.TotalTokens ||
                    TotalTokens.Equals(other.TotalTokens)
                ) && 
                (
                    CompletionTokensDetails == other.CompletionTokensDetails ||
                    CompletionTokensDetails != null &&
                    CompletionTokensDetails.Equals(other.CompletionTokensDetails)
                ) && 
                (
                    PromptTokensDetails == other.PromptTokensDetails ||
                    PromptTokensDetails != null &&
                    PromptTokensDetails.Equals(other.PromptTokensDetails)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // Anything other than a CompletionUsage returns false.
            return this.Equals(obj as CompletionUsage);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Detail objects add their own value-based hash, or 0 when null, so equal breakdowns
            // built separately still give equal usage hashes. Changing a counter after storing the
            // usage in a set or as a key changes its hash.
            return HashCode.Combine(CompletionTokens, PromptTokens, TotalTokens, CompletionTokensDetails, PromptTokensDetails);
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Two null usages are equal, and a null and an instance are not.
        /// </summary>
        public static bool operator ==(CompletionUsage? left, CompletionUsage? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CompletionUsage? left, CompletionUsage? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
