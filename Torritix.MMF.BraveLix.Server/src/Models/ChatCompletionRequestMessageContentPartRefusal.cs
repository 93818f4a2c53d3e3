using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// A content part holding refusal text. Refusal starts as the empty string, and an unset Type is 0,
/// which is not Refusal.
/// </summary>
[DataContract]
public class ChatCompletionRequestMessageContentPartRefusal : IEquatable<ChatCompletionRequestMessageContentPartRefusal>
{
    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    [TypeConverter(typeof(CustomEnumConverter<TypeEnum>))]
    public enum TypeEnum
    {
        /// <summary>
        /// Enum Refusal for value: refusal
        /// </summary>
        [EnumMember(Value = "refusal")]
        Refusal = 1
    }





    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [Required]
    [DataMember(Name="type", EmitDefaultValue=true)]
    public TypeEnum Type { get; set; }

    /// <summary>
    /// Gets or Sets Refusal
    /// </summary>
    [Required]
    [DataMember(Name="refusal", EmitDefaultValue=false)]
    public string Refusal { get; set; } = string.Empty;

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestMessageContentPartRefusal other)
    {
        // ReferenceEquals keeps the overloaded == out of the null check.
        if (ReferenceEquals(null, other))
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // Refusal compares ordinally. A null Refusal differs from the initial empty string.
        return


            (Type == other.Type ||
            Type.Equals(other.Type)) &&

            (
                Refusal == other.Refusal ||
                Refusal != null &&
                Refusal.Equals(other.Refusal)
            )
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
        return Equals(obj as ChatCompletionRequestMessageContentPartRefusal);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Same members as Equals, so equal parts hash alike.
        return HashCode.Combine(Type, Refusal);
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals settles null operands before the value comparison runs.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestMessageContentPartRefusal left, ChatCompletionRequestMessageContentPartRefusal right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestMessageContentPartRefusal left, ChatCompletionRequestMessageContentPartRefusal right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
