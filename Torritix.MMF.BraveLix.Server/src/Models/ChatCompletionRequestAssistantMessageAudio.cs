using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The audio of an earlier assistant answer, by id.
/// </summary>
[DataContract]
public record ChatCompletionRequestAssistantMessageAudio
{
    [DataMember(Name = "id", EmitDefaultValue = false)]
    public string Id { get; set; }
}
