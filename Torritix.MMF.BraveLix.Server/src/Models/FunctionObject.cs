using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The function of a tool: its name, description and JSON schema of parameters.
/// </summary>
[DataContract]
public record FunctionObject
{
    [DataMember(Name = "name", EmitDefaultValue = false)]
    public string Name { get; set; }

    [DataMember(Name = "description", EmitDefaultValue = false)]
    public string? Description { get; set; }

    [DataMember(Name = "parameters", EmitDefaultValue = false)]
    public Dictionary<string, object>? Parameters { get; set; }

    [DataMember(Name = "strict", EmitDefaultValue = false)]
    public bool? Strict { get; set; }
}
