using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The predicted content of an answer: text, or text parts.
/// </summary>
[DataContract]
public record PredictionContentContent
{
    [DataMember(Name = "text", EmitDefaultValue = false)]
    public string? Text { get; set; }
}
