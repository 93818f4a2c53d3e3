namespace Torritix.MMF.BraveLix.Server.Models;

using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Up to 4 sequences where the API will stop generating further tokens. The  returned text will not contain the stop sequence. 
/// </summary>
[DataContract]
public class CreateChatCompletionRequestStop : IEquatable<CreateChatCompletionRequestStop>
{
    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj) => this.Equals(obj as CreateChatCompletionRequestStop);

    /// <summary>
    /// Returns true if CreateChatCompletionRequestStop instances are equal
    /// </summary>
    /// <param name="other">Instance of CreateChatCompletionRequestStop to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(CreateChatCompletionRequestStop other)
{
        // A null argument is unequal.
        if (other is null)
            return false;

        // The class holds no fields, so only the same instance is equal. Two new instances always
        // compare unequal.
        return ReferenceEquals(this, other);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // The runtime identity hash bypasses this override and matches the reference comparison in
        // Equals, so each instance keeps its own hash for its lifetime.
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Returns true if instances are equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestStop to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestStop to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator ==(CreateChatCompletionRequestStop left, CreateChatCompletionRequestStop right)
    {
        return object.Equals(left, right);
    }

    /// <summary>
    /// Returns true if instances are not equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestStop to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestStop to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator !=(CreateChatCompletionRequestStop left, CreateChatCompletionRequestStop right)
    {
        return !object.Equals(left, right);
    }


}
