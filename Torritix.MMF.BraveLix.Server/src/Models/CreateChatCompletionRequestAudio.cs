namespace Torritix.MMF.BraveLix.Server.Models;

using Torritix.MMF.BraveLix.Server.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Parameters for audio output. Required when audio output is requested with `modalities: [\&quot;audio\&quot;]`. [Learn more](/docs/guides/audio).
/// </summary>
[DataContract]
public class CreateChatCompletionRequestAudio : IEquatable<CreateChatCompletionRequestAudio>
{
    /// <summary>
    /// Specifies the voice type. Supported voices are `alloy`, `ash`, `ballad`, `coral`, `echo`, `sage`, `shimmer`, and `verse`.
    /// </summary>
    [Required]
    [DataMember(Name="voice", EmitDefaultValue=true)]
    public VoiceEnum Voice { get; set; }

    /// <summary>
    /// Defines the value.
    /// </summary>
    [TypeConverter(typeof(CustomEnumConverter<VoiceEnum>))]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum VoiceEnum
    {
        /// <summary>
        /// Alloy
        /// </summary>
        [EnumMember(Value = "alloy")]
        
        Alloy = 1,
        /// <summary>
        /// Ash
        /// </summary>
        [EnumMember(Value = "ash")]
        
        Ash = 2,
        /// <summary>
        /// Ballad
        /// </summary>
        [EnumMember(Value = "ballad")]
        
        Ballad = 3,
        /// <summary>
        /// Coral
        /// </summary>
        [EnumMember(Value = "coral")]
        
        Coral = 4,
        /// <summary>
        /// Echo
        /// </summary>
        [EnumMember(Value = "echo")]
        
        Echo = 5,
        /// <summary>
        /// Sage
        /// </summary>
        [EnumMember(Value = "sage")]
        
        Sage = 6,
        /// <summary>
        /// Shimmer
        /// </summary>
        [EnumMember(Value = "shimmer")]
        
        Shimmer = 7,
        /// <summary>
        /// Verse
        /// </summary>
        [EnumMember(Value = "verse")]
        
        Verse = 8
    }
    /// <summary>
    /// Specifies the output audio format. Must be one of `wav`, `mp3`, `flac`, `opus`, or `pcm16`.
    /// </summary>
    [Required]
    [DataMember(Name="format", EmitDefaultValue=true)]
    public FormatEnum Format { get; set; }

    /// <summary>
    /// Defines the value.
    /// </summary>
    [TypeConverter(typeof(CustomEnumConverter<FormatEnum>))]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FormatEnum
    {
        /// <summary>
        /// Wav
        /// </summary>
        [EnumMember(Value = "wav")]
        
        Wav = 1,
        /// <summary>
        /// Mp3
        /// </summary>
        [EnumMember(Value = "mp3")]
        
        Mp3 = 2,
        /// <summary>
        /// Flac
        /// </summary>
        [EnumMember(Value = "flac")]
        
        Flac = 3,
        /// <summary>
        /// Opus
        /// </summary>
        [EnumMember(Value = "opus")]
        
        Opus = 4,
        /// <summary>
        /// Pcm16
        /// </summary>
        [EnumMember(Value = "pcm16")]
        
        Pcm16 = 5
    }
    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj) => this.Equals(obj as CreateChatCompletionRequestAudio);

    /// <summary>
    /// Returns true if CreateChatCompletionRequestAudio instances are equal
    /// </summary>
    /// <param name="other">Instance of CreateChatCompletionRequestAudio to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(CreateChatCompletionRequestAudio other)
{
        // A null argument is unequal. There is no same-instance shortcut, but the check is only
        // two enum comparisons.
        if (other is null)
            return false;

        // Voice and Format are non-nullable enums whose named members start at 1. An instance
        // whose fields were never set holds 0 for both, which has no API string, and two such
        // instances still compare equal.
        return 
        (
          this.Voice == other.Voice ||
          
          this.Voice.Equals(other.Voice)
        ) && 
        (
          this.Format == other.Format ||
          
          this.Format.Equals(other.Format)
        );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // The same two fields Equals checks are combined, so equal instances hash alike. For
        // example, alloy with mp3 combines the values 1 and 2.
        return System.HashCode.Combine(this.Voice, this.Format);
    }

    /// <summary>
    /// Returns true if instances are equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestAudio to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestAudio to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator ==(CreateChatCompletionRequestAudio left, CreateChatCompletionRequestAudio right)
    {
        // object.Equals makes null == null true and a single null false before the instance Equals
        // runs.
        return object.Equals(left, right);
    }

    /// <summary>
    /// Returns true if instances are not equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestAudio to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestAudio to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator !=(CreateChatCompletionRequestAudio left, CreateChatCompletionRequestAudio right)
    {
        return !object.Equals(left, right);
    }


}
