/*
 * Holds one alternative token with its log probability and byte values, and gives the model value
 * equality. Equals checks Token, then Logprob, then Bytes element by element, and GetHashCode
 * mixes the same fields in the same order so equal instances hash alike. The == and != operators
 * go through the static object.Equals, which handles nulls before reaching the typed Equals.
 */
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
    /// Gets Or Sets ChatCompletionTokenLogprobTopLogprobsInner
    /// </summary>
    [DataContract]
    public class ChatCompletionTokenLogprobTopLogprobsInner :  System.IEquatable<ChatCompletionTokenLogprobTopLogprobsInner>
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
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionTokenLogprobTopLogprobsInner other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Checks stop at the first mismatch; decimal equality is by value, so a Logprob of
            // 1.0m matches 1.00m, and a null Bytes list matches an empty one, e.g. null against []
            // gives true.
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
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // The as cast yields null for any other type, which the typed Equals turns into false.
            return this.Equals(obj as ChatCompletionTokenLogprobTopLogprobsInner);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            HashCode hash = new HashCode();
            
            hash.Add(this.Token);
            
            hash.Add(this.Logprob);
            
            // A null Bytes list adds nothing to the hash, just like an empty one, which matches
            // Equals treating the two as equal.
            if (this.Bytes != null)
                foreach(var item in this.Bytes)
                    hash.Add(item);
            
            return hash.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(ChatCompletionTokenLogprobTopLogprobsInner? left, ChatCompletionTokenLogprobTopLogprobsInner? right)
        {
            // Static object.Equals returns true for two nulls and false when only one side is
            // null; otherwise it calls the override on left.
            return Equals(left, right);
        }

        public static bool operator !=(ChatCompletionTokenLogprobTopLogprobsInner? left, ChatCompletionTokenLogprobTopLogprobsInner? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
