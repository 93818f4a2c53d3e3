using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.IO.MemoryMappedFiles;
using SkiaSharp;
using NAudio.Wave;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// Response from a model-completion request.
    /// </summary>
    [DataContract]
    public class ChatCompletionResponse :  IEquatable<ChatCompletionResponse>
    {
        /// <summary>
        /// Gets or Sets CompletionMessage
        /// </summary>
        [Required]
        [DataMember(Name="completion_message", EmitDefaultValue=false)]
        public CompletionMessage CompletionMessage { get; set; }

        /// <summary>
        /// Gets or Sets Logprobs
        /// </summary>
        [DataMember(Name="logprobs", EmitDefaultValue=false)]
        public List<TokenLogProbs> Logprobs { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionResponse other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // object.Equals accepts a null CompletionMessage on either side. A null Logprobs list
            // counts as empty. Order matters, so [a, b] and [b, a] are unequal.
            return 
                object.Equals(CompletionMessage, other.CompletionMessage) && 
                (Logprobs ?? Enumerable.Empty<TokenLogProbs>()).SequenceEqual(other.Logprobs ?? Enumerable.Empty<TokenLogProbs>());
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionResponse);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            var hashCode = new HashCode();
            hashCode.Add(this.CompletionMessage);
            // Skipping a null list makes null and empty Logprobs hash alike, matching Equals,
            // which treats them the same.
            if (this.Logprobs != null)
            {
                foreach (TokenLogProbs logprob in this.Logprobs)
                {
                    // Items are added in list order, so reordering the list changes the hash just
                    // as it changes equality.
                    hashCode.Add(logprob);
                }
            }
            return hashCode.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise Equals(object) decides.
        /// </summary>
        public static bool operator ==(ChatCompletionResponse left, ChatCompletionResponse right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(ChatCompletionResponse left, ChatCompletionResponse right)
        {
            return !object.Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
