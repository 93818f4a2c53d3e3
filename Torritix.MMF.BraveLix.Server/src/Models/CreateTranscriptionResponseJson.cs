using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The text of a transcription.
/// </summary>
[DataContract]
public record CreateTranscriptionResponseJson
{
    [DataMember(Name = "text", EmitDefaultValue = false)]
    public string Text { get; set; }
}
