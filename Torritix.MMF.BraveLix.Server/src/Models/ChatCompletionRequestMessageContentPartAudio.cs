using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// Learn about [audio inputs](/docs/guides/audio).
/// </summary>
[DataContract]
public class ChatCompletionRequestMessageContentPartAudio : IEquatable<ChatCompletionRequestMessageContentPartAudio>
{
    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    [TypeConverter(typeof(CustomEnumConverter<TypeEnum>))]
    public enum TypeEnum
    {
        /// <summary>
        /// Enum InputAudio for value: input_audio
        /// </summary>
        [EnumMember(Value = "input_audio")]
        InputAudio = 1
    }





    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [Required]
    [DataMember(Name="type", EmitDefaultValue=true)]
    public TypeEnum Type { get; set; }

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
    public bool Equals(ChatCompletionRequestMessageContentPartAudio other)
    {
        // ReferenceEquals keeps the overloaded == out of the null check.
        if (ReferenceEquals(null, other))
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // Type is an enum and can never be null. InputAudio's == is that class's overloaded
        // operator, which already compares by value and treats two nulls as equal.
        return


            (Type == other.Type ||
            Type.Equals(other.Type)) &&

            (InputAudio == other.InputAudio ||
                InputAudio != null &&
            InputAudio.Equals(other.InputAudio))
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
        return Equals(obj as ChatCompletionRequestMessageContentPartAudio);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Same two members as Equals. InputAudio supplies its own value-based hash, so equal parts
        // hash alike. An unset Type is 0, which names no member.
        return HashCode.Combine(Type, InputAudio);
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// Null operands are handled by object.Equals before any member is read.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestMessageContentPartAudio left, ChatCompletionRequestMessageContentPartAudio right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestMessageContentPartAudio left, ChatCompletionRequestMessageContentPartAudio right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
