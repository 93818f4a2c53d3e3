using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// Learn about [image inputs](/docs/guides/vision).
/// </summary>
[DataContract]
public class ChatCompletionRequestMessageContentPartImage : IEquatable<ChatCompletionRequestMessageContentPartImage>
{
    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    [TypeConverter(typeof(CustomEnumConverter<TypeEnum>))]
    public enum TypeEnum
    {
        /// <summary>
        /// Enum ImageUrl for value: image_url
        /// </summary>
        [EnumMember(Value = "image_url")]
        ImageUrl = 1
    }





    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [Required]
    [DataMember(Name="type", EmitDefaultValue=true)]
    public TypeEnum Type { get; set; }

    /// <summary>
    /// Gets or Sets ImageUrl
    /// </summary>
    [Required]
    [DataMember(Name="image_url", EmitDefaultValue=false)]
    public ChatCompletionRequestMessageContentPartImageImageUrl ImageUrl { get; set; }


    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestMessageContentPartImage other)
    {
        // ReferenceEquals keeps the overloaded == out of the null check.
        if (ReferenceEquals(null, other))
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // ImageUrl's == is that class's overloaded operator, which already compares Url and Detail
        // by value and treats two nulls as equal.
        return


            (Type == other.Type ||
            Type.Equals(other.Type)) &&

            (ImageUrl == other.ImageUrl ||
                ImageUrl != null &&
            ImageUrl.Equals(other.ImageUrl))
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
        return Equals(obj as ChatCompletionRequestMessageContentPartImage);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Same members as Equals. An unset Type is 0, which names no member.
        return HashCode.Combine(Type, ImageUrl);
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals settles null operands before the value comparison runs.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestMessageContentPartImage left, ChatCompletionRequestMessageContentPartImage right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestMessageContentPartImage left, ChatCompletionRequestMessageContentPartImage right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
