namespace Torritix.MMF.BraveLix.Server.Models;

using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Currently deprecated in favor of `model`.  The version of the GPT-3 model you are using. 
/// </summary>
[DataContract]
public class CreateChatCompletionRequestModel : IEquatable<CreateChatCompletionRequestModel>
{
    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj) => this.Equals(obj as CreateChatCompletionRequestModel);

    /// <summary>
    /// Returns true if CreateChatCompletionRequestModel instances are equal
    /// </summary>
    /// <param name="other">Instance of CreateChatCompletionRequestModel to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(CreateChatCompletionRequestModel other)
{
        if (other is null)
            return false;

        // With no fields to compare, equality falls back to identity. Two separately created
        // instances are never equal, even though both carry no data.
        return ReferenceEquals(this, other);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Uses the identity hash, which does not go through this override, so it agrees with the
        // reference check in Equals.
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Returns true if instances are equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestModel to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestModel to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator ==(CreateChatCompletionRequestModel left, CreateChatCompletionRequestModel right)
    {
        return object.Equals(left, right);
    }

    /// <summary>
    /// Returns true if instances are not equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestModel to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestModel to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator !=(CreateChatCompletionRequestModel left, CreateChatCompletionRequestModel right)
    {
        return !object.Equals(left, right);
    }


}
