using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// Gets or Sets ChatCompletionRequestResponseFormatOneOf
/// </summary>
[DataContract]
public class ChatCompletionRequestResponseFormatOneOf : IEquatable<ChatCompletionRequestResponseFormatOneOf>
{
    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [Required]
    [DataMember(Name="type", EmitDefaultValue=false)]
    public string Type { get; set; } = "json_schema";

    /// <summary>
    /// Gets or Sets JsonSchema
    /// </summary>
    [Required]
    [DataMember(Name="json_schema", EmitDefaultValue=false)]
    public Dictionary<string, ChatCompletionRequestResponseFormatOneOfJsonSchemaValue> JsonSchema { get; set; }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestResponseFormatOneOf other)
    {
        // "is null" keeps the overloaded == out of this check.
        if (other is null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // DictionaryEquals is an extension method, so it can be called on a null JsonSchema. Type
        // defaults to "json_schema" and is written to JSON unless it is set to null.
        return

            (
                JsonSchema.DictionaryEquals(other.JsonSchema)
            ) &&
            (
                Type == other.Type ||
                Type != null &&
                Type.Equals(other.Type)
            );
#pragma warning restore CS8073
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj)
    {
        // Any other type, or null, yields false.
        return Equals(obj as ChatCompletionRequestResponseFormatOneOf);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        unchecked // Overflow is fine, just wrap
        {
            var hashCode = new HashCode();
                // Sorting by key makes the hash independent of insertion order. For example,
                // entries added as b then a hash the same as a then b. A null JsonSchema adds
                // nothing.
                if (this.JsonSchema != null)
                    foreach (var item in this.JsonSchema.OrderBy(kvp => kvp.Key))
                    {
                        hashCode.Add(item.Key);
                        hashCode.Add(item.Value);
                    }
                                
                hashCode.Add(this.Type);

            return hashCode.ToHashCode();
        }
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals settles null operands before the value comparison runs.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestResponseFormatOneOf left, ChatCompletionRequestResponseFormatOneOf right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestResponseFormatOneOf left, ChatCompletionRequestResponseFormatOneOf right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
