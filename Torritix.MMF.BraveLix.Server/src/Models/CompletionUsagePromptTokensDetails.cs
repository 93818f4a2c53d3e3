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
    /// Breakdown of tokens used in the prompt.
    /// </summary>
    [DataContract]
    public class CompletionUsagePromptTokensDetails :  System.IEquatable<CompletionUsagePromptTokensDetails>
    { 
        /// <summary>
        /// Audio input tokens present in the prompt.
        /// </summary>
        [DataMember(Name="audio_tokens", EmitDefaultValue=true)]
        public int? AudioTokens { get; set; }
        /// <summary>
        /// Cached tokens present in the prompt.
        /// </summary>
        [DataMember(Name="cached_tokens", EmitDefaultValue=true)]
        public int? CachedTokens { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CompletionUsagePromptTokensDetails other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // AudioTokens and CachedTokens keep null separate from 0, so a prompt with no
            // cached-token figure differs from one reporting CachedTokens 0. Two nulls are equal.
            return 
                (
                    AudioTokens == other.AudioTokens ||
                    AudioTokens != null &&
                    AudioTokens.Equals(other.AudioTokens)
                ) && 
                (
                    CachedTokens == other.CachedTokens ||
                    CachedTokens != null &&
                    CachedTokens.Equals(other.CachedTokens)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // A non-matching type returns false.
            return this.Equals(obj as CompletionUsagePromptTokensDetails);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Null and 0 both hash as 0 here, so CachedTokens null and 0 collide, while Equals
            // still tells them apart. CompletionUsage folds this hash into its own.
            return HashCode.Combine(AudioTokens, CachedTokens);
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Both null are equal. Otherwise the override above decides after a null check.
        /// </summary>
        public static bool operator ==(CompletionUsagePromptTokensDetails? left, CompletionUsagePromptTokensDetails? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CompletionUsagePromptTokensDetails? left, CompletionUsagePromptTokensDetails? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
