using System;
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
    /// If the audio output modality is requested, this object contains data about the audio response from the model.
    /// </summary>
    [DataContract]
    public class ChatCompletionResponseMessageAudio :  System.IEquatable<ChatCompletionResponseMessageAudio>
    { 

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [Required]
        [DataMember(Name="id", EmitDefaultValue=false)]
        public string Id { get; set; } = string.Empty;
        /// <summary>
        /// Gets or Sets ExpiresAt
        /// </summary>
        [Required]
        [DataMember(Name="expires_at", EmitDefaultValue=true)]
        public int ExpiresAt { get; set; }
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [Required]
        [DataMember(Name="data", EmitDefaultValue=false)]
        public string Data { get; set; } = string.Empty;
        /// <summary>
        /// Gets or Sets Transcript
        /// </summary>
        [Required]
        [DataMember(Name="transcript", EmitDefaultValue=false)]
        public string Transcript { get; set; } = string.Empty;
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionResponseMessageAudio other)
        {
            // A null argument is never equal. The "is null" pattern does not go through the ==
            // overload declared below.
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Strings compare ordinally and case-sensitively, and null equals only null, so an Id
            // set to null differs from the default empty string. ExpiresAt is an int compared by
            // value.
            return 
                (
                    Id == other.Id ||
                    Id != null &&
                    Id.Equals(other.Id)
                ) && 
                (
                    ExpiresAt == other.ExpiresAt ||
                    ExpiresAt.Equals(other.ExpiresAt)
                ) && 
                (
                    Data == other.Data ||
                    Data != null &&
                    Data.Equals(other.Data)
                ) && 
                (
                    Transcript == other.Transcript ||
                    Transcript != null &&
                    Transcript.Equals(other.Transcript)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // Any object that is not a ChatCompletionResponseMessageAudio, including null, casts
            // to null and so compares unequal.
            return this.Equals(obj as ChatCompletionResponseMessageAudio);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This combines the same four fields Equals compares, so equal instances hash alike.
            // The properties are settable, so an instance must not change while it is a key in a
            // dictionary or set.
            return HashCode.Combine(Id, ExpiresAt, Data, Transcript);
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Equals here is the static object.Equals. Both null gives true, one null gives false, and
        /// otherwise the override above decides.
        /// </summary>
        public static bool operator ==(ChatCompletionResponseMessageAudio? left, ChatCompletionResponseMessageAudio? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ChatCompletionResponseMessageAudio? left, ChatCompletionResponseMessageAudio? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
