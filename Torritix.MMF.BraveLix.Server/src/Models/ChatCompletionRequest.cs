using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The request of the Llama Stack chat completion route.
/// </summary>
[DataContract]
public record ChatCompletionRequest
{
    [DataMember(Name = "model_id", EmitDefaultValue = false)]
    public string ModelId { get; set; }

    [DataMember(Name = "messages", EmitDefaultValue = false)]
    public List<ChatCompletionRequestMessagesInner>? Messages { get; set; }

    [DataMember(Name = "stream", EmitDefaultValue = false)]
    public bool? Stream { get; set; }
}
