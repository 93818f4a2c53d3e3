using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The answer of the images routes.
/// </summary>
[DataContract]
public record ImagesResponse
{
    [DataMember(Name = "created", EmitDefaultValue = false)]
    public int Created { get; set; }

    [DataMember(Name = "data", EmitDefaultValue = false)]
    public List<Image> Data { get; set; }
}
