using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// One embedding vector of an embeddings answer.
/// </summary>
[DataContract]
public record Embedding
{
    [DataMember(Name = "index", EmitDefaultValue = false)]
    public int Index { get; set; }

    [DataMember(Name = "embedding", EmitDefaultValue = false)]
    public List<decimal> VarEmbedding { get; set; }

    [DataMember(Name = "object", EmitDefaultValue = false)]
    public string Object { get; set; }
}
