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
    /// One part of a user message. Type chooses text, image_url or input_audio (1 to 3), and it is
    /// 0 until set. All three payload members exist whatever Type says. Text starts as "", so an
    /// image or audio part still writes "text": "" unless Text is set to null. ImageUrl and
    /// InputAudio are left out when null.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestUserMessageContentPart :  IEquatable<ChatCompletionRequestUserMessageContentPart>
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
            Text = 1,
            /// <summary>
            /// Enum ImageUrl for "image_url"
            /// </summary>
            [EnumMember(Value = "image_url")]
            ImageUrl = 2,
            /// <summary>
            /// Enum InputAudio for "input_audio"
            /// </summary>
            [EnumMember(Value = "input_audio")]
            InputAudio = 3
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
        /// Gets or Sets ImageUrl
        /// </summary>
        [Required]
        [DataMember(Name="image_url", EmitDefaultValue=false)]
        public ChatCompletionRequestMessageContentPartImageImageUrl ImageUrl { get; set; }

        /// <summary>
        /// Gets or Sets InputAudio
        /// </summary>
        [Required]
        [DataMember(Name="input_audio", EmitDefaultValue=false)]
        public ChatCompletionRequestMessageContentPartAudioInputAudio InputAudio { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestUserMessageContentPart other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Every payload is compared regardless of Type. For example, two image parts with
            // equal ImageUrl still differ when one has Text "" and the other a null Text. Text is
            // compared ordinally. ImageUrl and InputAudio rely on their own Equals, and their own
            // hashes feed the tuple hash.
            return 
                Type == other.Type && 
                (
                    Text == other.Text ||
                    Text != null &&
                    string.Equals(Text, other.Text, StringComparison.Ordinal)
                ) && 
                (
                    ImageUrl == other.ImageUrl ||
                    ImageUrl != null &&
                    ImageUrl.Equals(other.ImageUrl)
                ) && 
                (
                    InputAudio == other.InputAudio ||
                    InputAudio != null &&
                    InputAudio.Equals(other.InputAudio)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // Null and other types fail the cast and return false.
            return Equals(obj as ChatCompletionRequestUserMessageContentPart);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() => (Type, Text, ImageUrl, InputAudio).GetHashCode();

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionRequestUserMessageContentPart left, ChatCompletionRequestUserMessageContentPart right)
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
        public static bool operator !=(ChatCompletionRequestUserMessageContentPart left, ChatCompletionRequestUserMessageContentPart right)
        {
            return !object.Equals(left, right);
        }
    }
}
