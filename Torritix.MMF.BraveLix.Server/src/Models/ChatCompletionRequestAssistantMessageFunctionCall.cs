using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The function call of an earlier assistant message.
/// </summary>
[DataContract]
public record ChatCompletionRequestAssistantMessageFunctionCall
{
    [DataMember(Name = "name", EmitDefaultValue = false)]
    public string Name { get; set; }

    [DataMember(Name = "arguments", EmitDefaultValue = false)]
    public string Arguments { get; set; }
}
