using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// One content of a Llama Stack message or embedding request, text or an image.
/// </summary>
[DataContract]
public record EmbeddingsRequestContentsInner
{
    [DataMember(Name = "text", EmitDefaultValue = false)]
    public string? Text { get; set; }

    [DataMember(Name = "image", EmitDefaultValue = false)]
    public string? Image { get; set; }
}
