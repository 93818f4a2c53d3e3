using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The audio and options of a transcription, as the audio route reads them from its form.
/// </summary>
[DataContract]
public record CreateTranscriptionRequest
{
    [DataMember(Name = "file", EmitDefaultValue = false)]
    public byte[]? AudioData { get; set; }

    [DataMember(Name = "language", EmitDefaultValue = false)]
    public string Language { get; set; }

    [DataMember(Name = "prompt", EmitDefaultValue = false)]
    public string Prompt { get; set; }

    [DataMember(Name = "response_format", EmitDefaultValue = false)]
    public AudioResponseFormat? ResponseFormat { get; set; }

    [DataMember(Name = "temperature", EmitDefaultValue = false)]
    public float Temperature { get; set; }

    [DataMember(Name = "timestamp_granularities", EmitDefaultValue = false)]
    public List<string>? TimestampGranularities { get; set; }
}
