using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The request of the Llama Stack embeddings route.
/// </summary>
[DataContract]
public record EmbeddingsRequest
{
    [DataMember(Name = "model_id", EmitDefaultValue = false)]
    public string ModelId { get; set; }

    [DataMember(Name = "contents", EmitDefaultValue = false)]
    public List<EmbeddingsRequestContentsInner>? Contents { get; set; }
}
