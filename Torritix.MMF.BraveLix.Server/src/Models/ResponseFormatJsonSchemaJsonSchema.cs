using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The JSON schema that a structured answer follows.
/// </summary>
[DataContract]
public record ResponseFormatJsonSchemaJsonSchema
{
    [DataMember(Name = "name", EmitDefaultValue = false)]
    public string Name { get; set; }

    [DataMember(Name = "description", EmitDefaultValue = false)]
    public string? Description { get; set; }

    [DataMember(Name = "schema", EmitDefaultValue = false)]
    public Dictionary<string, object>? Schema { get; set; }

    [DataMember(Name = "strict", EmitDefaultValue = false)]
    public bool? Strict { get; set; }
}
