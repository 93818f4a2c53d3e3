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
    /// Chat completion response event.
    /// </summary>
    [DataContract]
    public class ChatCompletionResponseEvent :  IEquatable<ChatCompletionResponseEvent>
    {
        /// <summary>
        /// Gets or Sets Delta
        /// </summary>
        [Required]
        [DataMember(Name="delta", EmitDefaultValue=false)]
        public ChatCompletionResponseEventDelta Delta { get; set; }

        /// <summary>
        /// Gets or Sets EventType
        /// </summary>
        [Required]
        [DataMember(Name="event_type", EmitDefaultValue=true)]
        public ChatCompletionResponseEventType EventType { get; set; }

        /// <summary>
        /// Gets or Sets Logprobs
        /// </summary>
        [DataMember(Name="logprobs", EmitDefaultValue=false)]
        public List<TokenLogProbs> Logprobs { get; set; }

        /// <summary>
        /// Gets or Sets StopReason
        /// </summary>
        /// <value>StopReason</value>
        [DataMember(Name="stop_reason", EmitDefaultValue=true)]
        public StopReason StopReason { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionResponseEvent other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Delta goes through object.Equals, which accepts null. EventType and StopReason use
            // ==. A null Logprobs list counts as empty, and items must match in order.
            return 
                object.Equals(Delta, other.Delta) && 
                EventType == other.EventType && 
                (Logprobs ?? Enumerable.Empty<TokenLogProbs>()).SequenceEqual(other.Logprobs ?? Enumerable.Empty<TokenLogProbs>()) && 
                StopReason == other.StopReason;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionResponseEvent);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            var hashCode = new HashCode();
            hashCode.Add(this.Delta);
            hashCode.Add(this.EventType);
            // A null list adds nothing, so null and empty Logprobs give the same hash, as Equals
            // requires.
            if (this.Logprobs != null)
            {
                foreach (TokenLogProbs logprob in this.Logprobs)
                {
                    // Items are added in list order, matching SequenceEqual.
                    hashCode.Add(logprob);
                }
            }
            hashCode.Add(this.StopReason);
            return hashCode.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise Equals(object) is used.
        /// </summary>
        public static bool operator ==(ChatCompletionResponseEvent left, ChatCompletionResponseEvent right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(ChatCompletionResponseEvent left, ChatCompletionResponseEvent right)
        {
            return !object.Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
