using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// Gets or Sets ImageUrl
/// </summary>
[DataContract]
public class ChatCompletionRequestMessageContentPartImageImageUrl : IEquatable<ChatCompletionRequestMessageContentPartImageImageUrl>
{
    /// <summary>
    /// Specifies the detail level of the image. Learn more in the [Vision guide](/docs/guides/vision#low-or-high-fidelity-image-understanding).
    /// </summary>
    /// <value>Specifies the detail level of the image. Learn more in the [Vision guide](/docs/guides/vision#low-or-high-fidelity-image-understanding).</value>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    [TypeConverter(typeof(CustomEnumConverter<DetailEnum>))]
    public enum DetailEnum
    {
        /// <summary>
        /// Enum Auto for value: auto
        /// </summary>
        [EnumMember(Value = "auto")]
        Auto = 1,

        /// <summary>
        /// Enum Low for value: low
        /// </summary>
        [EnumMember(Value = "low")]
        Low = 2,

        /// <summary>
        /// Enum High for value: high
        /// </summary>
        [EnumMember(Value = "high")]
        High = 3
    }





    /// <summary>
    /// Specifies the detail level of the image. Learn more in the [Vision guide](/docs/guides/vision#low-or-high-fidelity-image-understanding).
    /// </summary>
    /// <value>Specifies the detail level of the image. Learn more in the [Vision guide](/docs/guides/vision#low-or-high-fidelity-image-understanding).</value>
    [DataMember(Name="detail", EmitDefaultValue=true)]
    public DetailEnum Detail { get; set; } = DetailEnum.Auto;

    /// <summary>
    /// Either a URL of the image or the base64 encoded image data.
    /// </summary>
    /// <value>Either a URL of the image or the base64 encoded image data.</value>
    [Required]
    [DataMember(Name="url", EmitDefaultValue=false)]
    public string Url { get; set; } = string.Empty;

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestMessageContentPartImageImageUrl other)
    {
        // ReferenceEquals keeps the overloaded == out of the null check.
        if (ReferenceEquals(null, other))
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // Url is compared as exact text. A link and the same picture sent as base64 data count as
        // different images. Detail defaults to Auto, so an unset Detail equals an explicit Auto
        // and differs from Low or High.
        return

            (
                Url == other.Url ||
                Url != null &&
                Url.Equals(other.Url)
            ) &&
            (Detail == other.Detail ||
            Detail.Equals(other.Detail))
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
        // Any other type, or null, yields false.
        return Equals(obj as ChatCompletionRequestMessageContentPartImageImageUrl);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Hashing Url reads the whole string, which for inline base64 images can be very long.
        // Detail is always written to JSON because EmitDefaultValue is true.
        return HashCode.Combine(Url, Detail);
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals settles null operands before the value comparison runs.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestMessageContentPartImageImageUrl left, ChatCompletionRequestMessageContentPartImageImageUrl right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestMessageContentPartImageImageUrl left, ChatCompletionRequestMessageContentPartImageImageUrl right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
