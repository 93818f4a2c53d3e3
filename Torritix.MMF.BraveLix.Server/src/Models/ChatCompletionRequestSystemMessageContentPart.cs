using System;
using System.Runtime.Serialization;
using System.ComponentModel;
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
    /// Text part of a system message. Type has only Text = 1, so a new instance holds 0 until it is
    /// set. Text starts as an empty string, and with EmitDefaultValue false only null is left out,
    /// so "" is still written.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestSystemMessageContentPart :  IEquatable<ChatCompletionRequestSystemMessageContentPart>
    {
        /// <summary>
        /// Defines Type
        /// </summary>
        [TypeConverter(typeof(CustomEnumConverter<TypeEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TypeEnum
        {
            /// <summary>
            /// Enum Text for "text"
            /// </summary>
            [EnumMember(Value = "text")]
            Text = 1
        }

        /// <summary>
        /// Defines Type
        /// </summary>
        [Required]
        [DataMember(Name="type", EmitDefaultValue=true)]
        public TypeEnum Type { get; set; }

        /// <summary>
        /// Defines Text
        /// </summary>
        [Required]
        [DataMember(Name="text", EmitDefaultValue=false)]
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestSystemMessageContentPart other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Type is checked first, then Text ordinally and case-sensitively, so "Hi" and "hi"
            // differ. A null Text equals only a null Text. The tuple hash uses the same two
            // members.
            return 
                Type == other.Type && 
                (
                    Text == other.Text ||
                    Text != null &&
                    string.Equals(Text, other.Text, StringComparison.Ordinal)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // Any other type, and null, becomes null through the cast here, so the result is
            // false.
            return Equals(obj as ChatCompletionRequestSystemMessageContentPart);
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
        public static bool operator ==(ChatCompletionRequestSystemMessageContentPart left, ChatCompletionRequestSystemMessageContentPart right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionRequestSystemMessageContentPart left, ChatCompletionRequestSystemMessageContentPart right)
        {
            return !object.Equals(left, right);
        }
    }
}
