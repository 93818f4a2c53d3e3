namespace Torritix.MMF.BraveLix.Server.Models;

using Torritix.MMF.BraveLix.Server.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// An object specifying the format that the model must output. Compatible with [GPT-4o](/docs/models#gpt-4o), [GPT-4o mini](/docs/models#gpt-4o-mini), [GPT-4 Turbo](/docs/models#gpt-4-turbo-and-gpt-4) and all GPT-3.5 Turbo models newer than `gpt-3.5-turbo-1106`.  Setting to `{ \&quot;type\&quot;: \&quot;json_schema\&quot;, \&quot;json_schema\&quot;: {...} }` enables Structured Outputs which guarantees the model will match your supplied JSON schema. Learn more in the [Structured Outputs guide](/docs/guides/structured-outputs).  Setting to `{ \&quot;type\&quot;: \&quot;json_object\&quot; }` enables JSON mode, which guarantees the message the model generates is valid JSON.  **Important:** when using JSON mode, you **must** also instruct the model to produce JSON yourself via a system or user message. Without this, the model may generate an unending stream of whitespace until the generation reaches the token limit, resulting in a long-running and seemingly &quot;stuck&quot; request. Also note that the message content may be partially cut off if `finish_reason=&quot;length&quot;`, which indicates the generation exceeded `max_tokens` or the conversation exceeded the max context length.
/// </summary>
[DataContract]
public class CreateChatCompletionRequestResponseFormat : IEquatable<CreateChatCompletionRequestResponseFormat>
{
    /// <summary>
    /// The type of response format being defined: `json_schema`
    /// </summary>
    /// <value>The type of response format being defined: `json_schema`</value>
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
        /// Text
        /// </summary>
        [EnumMember(Value = "text")]
        
        Text = 1,
        /// <summary>
        /// JsonObject
        /// </summary>
        [EnumMember(Value = "json_object")]
        
        JsonObject = 2,
        /// <summary>
        /// JsonSchema
        /// </summary>
        [EnumMember(Value = "json_schema")]
        
        JsonSchema = 3
    }
    /// <summary>
    /// Gets or Sets JsonSchema
    /// </summary>
    [Required]
    [DataMember(Name="json_schema", EmitDefaultValue=false)]
    public ResponseFormatJsonSchemaJsonSchema JsonSchema { get; set; }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj) => this.Equals(obj as CreateChatCompletionRequestResponseFormat);

    /// <summary>
    /// Returns true if CreateChatCompletionRequestResponseFormat instances are equal
    /// </summary>
    /// <param name="other">Instance of CreateChatCompletionRequestResponseFormat to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(CreateChatCompletionRequestResponseFormat other)
{
        // A null argument, or another type passed through Equals(object), is unequal.
        if (other is null)
            return false;

        // JsonSchema is compared whatever the Type, so two "json_object" formats differ when only
        // one carries a schema. Named Type members start at 1. An unset Type is 0, which is none
        // of text, json_object or json_schema.
        return 
        (
          this.Type == other.Type ||
          
          this.Type.Equals(other.Type)
        ) && 
        (
          this.JsonSchema == other.JsonSchema ||
          this.JsonSchema != null &&
          this.JsonSchema.Equals(other.JsonSchema)
        );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        // Combines the same two fields Equals checks. A null JsonSchema hashes as 0 without
        // throwing.
        return System.HashCode.Combine(this.Type, this.JsonSchema);
    }

    /// <summary>
    /// Returns true if instances are equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestResponseFormat to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestResponseFormat to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator ==(CreateChatCompletionRequestResponseFormat left, CreateChatCompletionRequestResponseFormat right)
    {
        // Null on both sides is equal and null on one side is unequal before the instance Equals
        // runs.
        return object.Equals(left, right);
    }

    /// <summary>
    /// Returns true if instances are not equal
    /// </summary>
    /// <param name="left">Instance of CreateChatCompletionRequestResponseFormat to be compared</param>
    /// <param name="right">Instance of CreateChatCompletionRequestResponseFormat to be compared</param>
    /// <returns>Boolean</returns>
    public static bool operator !=(CreateChatCompletionRequestResponseFormat left, CreateChatCompletionRequestResponseFormat right)
    {
        return !object.Equals(left, right);
    }


}
