using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The model named by a transcription or translation form.
/// </summary>
[DataContract]
public record CreateTranscriptionRequestModel
{
    [DataMember(Name = "model", EmitDefaultValue = false)]
    public string? Model { get; set; }
}
