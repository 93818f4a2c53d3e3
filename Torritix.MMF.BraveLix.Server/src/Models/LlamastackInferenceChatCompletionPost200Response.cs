using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The answer of the Llama Stack chat completion route.
/// </summary>
[DataContract]
public record LlamastackInferenceChatCompletionPost200Response
{
    [DataMember(Name = "completion_message", EmitDefaultValue = false)]
    public CompletionMessage? CompletionMessage { get; set; }

    [DataMember(Name = "logprobs", EmitDefaultValue = false)]
    public List<TokenLogProbs>? Logprobs { get; set; }
}
