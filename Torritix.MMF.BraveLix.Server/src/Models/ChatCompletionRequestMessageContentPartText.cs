using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// A content part holding plain text. Text has no initializer and starts null. An unset Type is 0,
/// which is not Text.
/// </summary>
[DataContract]
public class ChatCompletionRequestMessageContentPartText : IEquatable<ChatCompletionRequestMessageContentPartText>
{
    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    [TypeConverter(typeof(CustomEnumConverter<TypeEnum>))]
    public enum TypeEnum
    {
        /// <summary>
        /// Enum Text for value: text
        /// </summary>
        [EnumMember(Value = "text")]
        Text = 1
    }





    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [Required]
    [DataMember(Name="type", EmitDefaultValue=true)]
    public TypeEnum Type { get; set; }

    /// <summary>
    /// Gets or Sets Text
    /// </summary>
    [Required]
    [DataMember(Name="text", EmitDefaultValue=false)]
    public string Text { get; set; }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestMessageContentPartText other)
    {
        // ReferenceEquals keeps the overloaded == out of the null check.
        if (ReferenceEquals(null, other))
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // Text compares ordinally. Two null texts are equal, but null differs from "".
        return


            (Type == other.Type ||
            Type.Equals(other.Type)) &&

            (
                Text == other.Text ||
                Text != null &&
                Text.Equals(other.Text)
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
        return Equals(obj as ChatCompletionRequestMessageContentPartText);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Same members as Equals, so equal parts hash alike.
        return HashCode.Combine(Type, Text);
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals settles null operands before the value comparison runs.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestMessageContentPartText left, ChatCompletionRequestMessageContentPartText right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestMessageContentPartText left, ChatCompletionRequestMessageContentPartText right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
