using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The name of a tool: a built-in tool, or the name of a custom one.
/// </summary>
[DataContract]
public record ToolResponseMessageToolName
{
    [DataMember(Name = "builtin_tool", EmitDefaultValue = false)]
    public BuiltinTool? BuiltinTool { get; set; }

    [DataMember(Name = "name", EmitDefaultValue = false)]
    public string? Name { get; set; }
}
