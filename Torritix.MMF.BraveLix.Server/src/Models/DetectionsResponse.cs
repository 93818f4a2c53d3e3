using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The objects that an image segmentation found.
/// </summary>
[DataContract]
public record DetectionsResponse
{
    [DataMember(Name = "model_name", EmitDefaultValue = false)]
    public string ModelName { get; set; }

    [DataMember(Name = "detections", EmitDefaultValue = false)]
    public Detection[] Detections { get; set; }
}
