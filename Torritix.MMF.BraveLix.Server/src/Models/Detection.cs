using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// One object that an image segmentation found.
/// </summary>
[DataContract]
public record Detection
{
    [DataMember(Name = "class_id", EmitDefaultValue = false)]
    public int ClassId { get; set; }

    [DataMember(Name = "class_name", EmitDefaultValue = false)]
    public string ClassName { get; set; }

    [DataMember(Name = "confidence", EmitDefaultValue = false)]
    public float Confidence { get; set; }

    [DataMember(Name = "bbox", EmitDefaultValue = false)]
    public BoundingBoxCoordinates BBox { get; set; }
}
