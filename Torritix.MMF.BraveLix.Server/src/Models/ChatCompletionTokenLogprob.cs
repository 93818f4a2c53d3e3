using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{ 
    /// <summary>
    /// Gets Or Sets ChatCompletionTokenLogprob
    /// </summary>
    [DataContract]
    public class ChatCompletionTokenLogprob :  System.IEquatable<ChatCompletionTokenLogprob>
    { 
        /// <summary>
        /// Gets or Sets Token
        /// </summary>
        [Required]
        [DataMember(Name="token", EmitDefaultValue=false)]
        public string Token { get; set; } = string.Empty;
        /// <summary>
        /// Gets or Sets Logprob
        /// </summary>
        [Required]
        [DataMember(Name="logprob", EmitDefaultValue=true)]
        public decimal Logprob { get; set; }
        /// <summary>
        /// Gets or Sets Bytes
        /// </summary>
        [Required]
        [DataMember(Name="bytes", EmitDefaultValue=false)]
        public List<int> Bytes { get; set; }
        /// <summary>
        /// List of the most likely tokens and their log probability, at this token position. In rare cases, there may be fewer than the number of requested &#x60;top_logprobs&#x60; returned.
        /// </summary>
        [Required]
        [DataMember(Name="top_logprobs", EmitDefaultValue=false)]
        public List<ChatCompletionTokenLogprobTopLogprobsInner> TopLogprobs { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionTokenLogprob other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Logprob is a decimal, so equality ignores trailing zeros and -0.5m equals -0.50m.
            // Bytes and TopLogprobs compare element by element in order, with a null list equal to
            // an empty one. Bytes [1, 2] and [2, 1] differ.
            return 
                (
                    Token == other.Token ||
                    Token != null &&
                    Token.Equals(other.Token)
                ) && 
                (
                    Logprob == other.Logprob ||
                    Logprob.Equals(other.Logprob)
                ) && 
                (
                    (Bytes ?? Enumerable.Empty<int>())
                        .SequenceEqual(other.Bytes ?? Enumerable.Empty<int>())
                ) && 
                (
                    (TopLogprobs ?? Enumerable.Empty<ChatCompletionTokenLogprobTopLogprobsInner>())
                        .SequenceEqual(other.TopLogprobs ?? Enumerable.Empty<ChatCompletionTokenLogprobTopLogprobsInner>())
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            return this.Equals(obj as ChatCompletionTokenLogprob);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Decimal hashing is consistent with that scale-blind equality, so -0.5m and -0.50m
            // also hash alike.
            HashCode hash = new HashCode();
            
            hash.Add(this.Token);
            
            hash.Add(this.Logprob);
            
            // Each byte value is added in sequence, so order counts. A null list adds nothing, the
            // same as an empty one.
            if (this.Bytes != null)
                foreach(var item in this.Bytes)
                    hash.Add(item);
            
            // Each TopLogprobs entry contributes its own value-based hash, so equal entries built
            // separately still produce the same result.
            if (this.TopLogprobs != null)
                foreach(var item in this.TopLogprobs)
                    hash.Add(item);
            
            // Changing Token, Logprob or any list item changes the hash, so do not mutate an
            // instance while it is stored in a hash-based collection.
            return hash.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Both null are equal and one null is unequal. Otherwise the typed Equals above runs
        /// through the object override.
        /// </summary>
        public static bool operator ==(ChatCompletionTokenLogprob? left, ChatCompletionTokenLogprob? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ChatCompletionTokenLogprob? left, ChatCompletionTokenLogprob? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
