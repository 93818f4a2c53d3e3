/*
 * Models a response format request value: a type string that defaults to "grammar", plus two maps
 * of schema values serialized under json_schema and bnf. Equals compares both maps with
 * DictionaryEquals and compares the type as a string. GetHashCode folds in the same three members
 * and visits map entries sorted by key, so the order in which entries were inserted does not
 * change the hash. The == and != operators route through these overrides.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// Gets or Sets ChatCompletionRequestResponseFormat
/// </summary>
[DataContract]
public class ChatCompletionRequestResponseFormat : IEquatable<ChatCompletionRequestResponseFormat>
{
    /// <summary>
    /// Gets or Sets Type
    /// </summary>
    [Required]
    [DataMember(Name="type", EmitDefaultValue=false)]
    public string Type { get; set; } = "grammar";

    /// <summary>
    /// Gets or Sets JsonSchema
    /// </summary>
    [Required]
    [DataMember(Name="json_schema", EmitDefaultValue=false)]
    public Dictionary<string, ChatCompletionRequestResponseFormatOneOfJsonSchemaValue> JsonSchema { get; set; }

    /// <summary>
    /// Gets or Sets Bnf
    /// </summary>
    [Required]
    [DataMember(Name="bnf", EmitDefaultValue=false)]
    public Dictionary<string, ChatCompletionRequestResponseFormatOneOfJsonSchemaValue> Bnf { get; set; }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestResponseFormat other)
    {
        // A null argument is never equal to an existing instance.
        if (other is null)
            return false;

        // Comparing an instance with itself returns before any map comparison runs.
        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // All three members must match. Type matches when both are null or when both hold the same
        // characters.
        return

            (
                JsonSchema.DictionaryEquals(other.JsonSchema)
            ) &&
            (
                Type == other.Type ||
                Type != null &&
                Type.Equals(other.Type)
            ) &&
            (
                Bnf.DictionaryEquals(other.Bnf)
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
        // Any object of another type becomes null through as, so the typed overload returns false.
        return Equals(obj as ChatCompletionRequestResponseFormat);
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
                // A null map adds nothing, so it hashes the same as an empty map.
                if (this.JsonSchema != null)
                    foreach (var item in this.JsonSchema.OrderBy(kvp => kvp.Key))
                    {
                        // Sorting by key keeps the hash stable. For example, a map filled with b
                        // and then a adds a's key and value first, exactly like a map filled with
                        // a and then b.
                        hashCode.Add(item.Key);
                        hashCode.Add(item.Value);
                    }
                                
                hashCode.Add(this.Type);
                if (this.Bnf != null)
                    foreach (var item in this.Bnf.OrderBy(kvp => kvp.Key))
                    {
                        hashCode.Add(item.Key);
                        hashCode.Add(item.Value);
                    }
                                

            return hashCode.ToHashCode();
        }
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// The static object.Equals returns true for two nulls and false when only one side is null,
    /// and otherwise calls the override.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestResponseFormat left, ChatCompletionRequestResponseFormat right)
    {
        return Equals(left, right);
    }

    /// <summary>
    /// Negates the same comparison, so the two operators never disagree.
    /// </summary>
    public static bool operator !=(ChatCompletionRequestResponseFormat left, ChatCompletionRequestResponseFormat right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
