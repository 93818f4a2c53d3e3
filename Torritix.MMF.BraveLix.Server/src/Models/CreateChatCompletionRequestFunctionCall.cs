namespace Torritix.MMF.BraveLix.Server.Models;

using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Deprecated in favor of `tool_choice`.  Controls which (if any) model is called by the system. `none` means the model will not call a model and instead generates a message.  Specifying a particular model forces the model to call that model. 
/// </summary>
[DataContract]
public class CreateChatCompletionRequestFunctionCall : IEquatable<CreateChatCompletionRequestFunctionCall>
{
    /// <summary>
    /// The name of the model to call.
    /// </summary>
    /// <value>The name of the model to call.</value>
    [Required]
    [DataMember(Name="name", EmitDefaultValue=false)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj) => this.Equals(obj as CreateChatCompletionRequestFunctionCall);

    /// <summary>
    /// Returns true if CreateChatCompletionRequestFunctionCall instances are equal
    /// </summary>
    /// <param name="other">Instance of CreateChatCompletionRequestFunctionCall to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(CreateChatCompletionRequestFunctionCall other)
{
        // A null argument, or any other type cast to null in Equals(object), is unequal.
        if (other is null)
            return false;

        // String == is ordinal and case-sensitive, so "get_weather" and "Get_Weather" differ. Name
        // starts as an empty string, so two calls that never set it are equal.
        return 
        (
          this.Name == other.Name
        );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Only Name is hashed, the one field Equals checks. A null Name adds 0 instead of
        // throwing.
        System.HashCode hash = new();
            hash.Add(this.Name);
        return hash.ToHashCode();
    }

    /// <summary>
    /// Returns true if instances are equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestFunctionCall to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestFunctionCall to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator ==(CreateChatCompletionRequestFunctionCall left, CreateChatCompletionRequestFunctionCall right)
    {
        return object.Equals(left, right);
    }

    /// <summary>
    /// Returns true if instances are not equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestFunctionCall to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestFunctionCall to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator !=(CreateChatCompletionRequestFunctionCall left, CreateChatCompletionRequestFunctionCall right)
    {
        return !object.Equals(left, right);
    }


}
