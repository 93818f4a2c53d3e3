using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// Gets or Sets InputAudio
/// </summary>
[DataContract]
public class ChatCompletionRequestMessageContentPartAudioInputAudio : IEquatable<ChatCompletionRequestMessageContentPartAudioInputAudio>
{
    /// <summary>
    /// Gets or Sets Format
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    [TypeConverter(typeof(CustomEnumConverter<FormatEnum>))]
    public enum FormatEnum
    {
        /// <summary>
        /// Enum Wav for value: wav
        /// </summary>
        [EnumMember(Value = "wav")]
        Wav = 1,

        /// <summary>
        /// Enum Mp3 for value: mp3
        /// </summary>
        [EnumMember(Value = "mp3")]
        Mp3 = 2
    }





    /// <summary>
    /// Gets or Sets Format
    /// </summary>
    [Required]
    [DataMember(Name="format", EmitDefaultValue=true)]
    public FormatEnum Format { get; set; }

    /// <summary>
    /// Base64 encoded audio data.
    /// </summary>
    /// <value>Base64 encoded audio data.</value>
    [Required]
    [DataMember(Name="data", EmitDefaultValue=false)]
    public string Data { get; set; } = string.Empty;

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestMessageContentPartAudioInputAudio other)
    {
        // ReferenceEquals keeps the overloaded == out of the null check.
        if (ReferenceEquals(null, other))
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // Data is compared as the whole base64 text. The same audio encoded with different padding
        // or line breaks therefore counts as different. Format is an enum and cannot be null. An
        // unset Format is 0, which is neither wav nor mp3.
        return

            (
                Data == other.Data ||
                Data != null &&
                Data.Equals(other.Data)
            ) &&
            (Format == other.Format ||
            Format.Equals(other.Format))
        ;
#pragma warning restore CS8073 // enable "Comparison is always false"
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj)
    {
        return Equals(obj as ChatCompletionRequestMessageContentPartAudioInputAudio);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Hashing Data walks the entire base64 string. A 1 MB clip is roughly 1.4 million
        // characters read on each call.
        return HashCode.Combine(Data, Format);
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals settles null operands before the value comparison runs.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestMessageContentPartAudioInputAudio left, ChatCompletionRequestMessageContentPartAudioInputAudio right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestMessageContentPartAudioInputAudio left, ChatCompletionRequestMessageContentPartAudioInputAudio right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
