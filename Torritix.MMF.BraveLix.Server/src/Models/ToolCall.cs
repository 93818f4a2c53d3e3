using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// A call of a tool in a Llama Stack message.
/// </summary>
[DataContract]
public record ToolCall
{
    [DataMember(Name = "call_id", EmitDefaultValue = false)]
    public string? CallId { get; set; }

    [DataMember(Name = "tool_name", EmitDefaultValue = false)]
    public ToolResponseMessageToolName? ToolName { get; set; }

    [DataMember(Name = "arguments", EmitDefaultValue = false)]
    public string? Arguments { get; set; }
}
