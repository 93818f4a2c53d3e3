namespace Torritix.MMF.BraveLix.Server.Models;

using Torritix.MMF.BraveLix.Server.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Configuration for a [Predicted Output](/docs/guides/latency-optimization#use-predicted-outputs), which can greatly improve response times when large parts of the model response are known ahead of time. This is most common when you are regenerating a file with only minor changes to most of the content.
/// </summary>
[DataContract]
public class CreateChatCompletionRequestPrediction : IEquatable<CreateChatCompletionRequestPrediction>
{
    /// <summary>
    /// The type of the predicted content you want to provide. This type is currently always `content`.
    /// </summary>
    [Required]
    [DataMember(Name="type", EmitDefaultValue=true)]
    public TypeEnum Type { get; set; }

    /// <summary>
    /// Defines the value.
    /// </summary>
    [TypeConverter(typeof(CustomEnumConverter<TypeEnum>))]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TypeEnum
    {
        /// <summary>
        /// Content
        /// </summary>
        [EnumMember(Value = "content")]
        
        Content = 1
    }
    /// <summary>
    /// Gets or Sets Content
    /// </summary>
    [Required]
    [DataMember(Name="content", EmitDefaultValue=false)]
    public PredictionContentContent Content { get; set; }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj) => this.Equals(obj as CreateChatCompletionRequestPrediction);

    /// <summary>
    /// Returns true if CreateChatCompletionRequestPrediction instances are equal
    /// </summary>
    /// <param name="other">Instance of CreateChatCompletionRequestPrediction to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(CreateChatCompletionRequestPrediction other)
{
        // A null argument is unequal.
        if (other is null)
            return false;

        // Type names only Content (1), so an unset Type is 0. Content relies on its own Equals.
        // Null on both sides matches, null on one side does not.
        return 
        (
          this.Type == other.Type ||
          
          this.Type.Equals(other.Type)
        ) && 
        (
          this.Content == other.Content ||
          this.Content != null &&
          this.Content.Equals(other.Content)
        );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // HashCode.Combine takes a null Content and hashes it as 0, so a prediction without
        // content can still be hashed.
        return System.HashCode.Combine(this.Type, this.Content);
    }

    /// <summary>
    /// Returns true if instances are equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestPrediction to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestPrediction to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator ==(CreateChatCompletionRequestPrediction left, CreateChatCompletionRequestPrediction right)
    {
        return object.Equals(left, right);
    }

    /// <summary>
    /// Returns true if instances are not equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestPrediction to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestPrediction to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator !=(CreateChatCompletionRequestPrediction left, CreateChatCompletionRequestPrediction right)
    {
        return !object.Equals(left, right);
    }


}
