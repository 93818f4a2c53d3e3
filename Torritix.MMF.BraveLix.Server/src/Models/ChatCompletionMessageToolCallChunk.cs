using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// A tool call in a streamed answer.
/// </summary>
[DataContract]
public record ChatCompletionMessageToolCallChunk
{
    [TypeConverter(typeof(CustomEnumConverter<TypeEnum>))]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TypeEnum
    {
        [EnumMember(Value = "function")]
        Function = 1,
    }

    [DataMember(Name = "id", EmitDefaultValue = false)]
    public string? Id { get; set; }

    [DataMember(Name = "type", EmitDefaultValue = false)]
    public TypeEnum? Type { get; set; }

    [DataMember(Name = "function", EmitDefaultValue = false)]
    public ChatCompletionMessageToolCallChunkFunction? Function { get; set; }
}
