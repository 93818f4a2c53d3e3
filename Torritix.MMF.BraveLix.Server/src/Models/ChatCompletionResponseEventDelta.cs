using System;
using System.Runtime.Serialization;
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
    /// Streamed delta. Both strings start as "". Type is left out of the JSON when null. Text has
    /// EmitDefaultValue true, so a null Text is still written.
    /// </summary>
    [DataContract]
    public class ChatCompletionResponseEventDelta : IEquatable<ChatCompletionResponseEventDelta>
    {
        /// <summary>
        /// Defines Type
        /// </summary>
        [Required]
        [DataMember(Name="type", EmitDefaultValue=false)]
        public string Type { get; set; } = string.Empty;

        /// <summary>
        /// Defines Text
        /// </summary>
        [Required]
        [DataMember(Name="text", EmitDefaultValue=true)]
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionResponseEventDelta other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // String == is ordinal and accepts null, so null equals only null and "" differs from
            // null.
            return 
                Type == other.Type && 
                Text == other.Text;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionResponseEventDelta);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() => (Type, Text).GetHashCode();

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionResponseEventDelta left, ChatCompletionResponseEventDelta right)
        {
            // Two nulls are equal and a single null is unequal. Otherwise Equals(object) decides.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionResponseEventDelta left, ChatCompletionResponseEventDelta right)
        {
            return !object.Equals(left, right);
        }
    }
}
