using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// A function that the model may call (the form before tools).
/// </summary>
[DataContract]
public record ChatCompletionFunctions
{
    [DataMember(Name = "name", EmitDefaultValue = false)]
    public string Name { get; set; }

    [DataMember(Name = "description", EmitDefaultValue = false)]
    public string? Description { get; set; }

    [DataMember(Name = "parameters", EmitDefaultValue = false)]
    public Dictionary<string, object>? Parameters { get; set; }
}
