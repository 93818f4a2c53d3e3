using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The box of a found object, in pixels.
/// </summary>
[DataContract]
public record BoundingBoxCoordinates
{
    [DataMember(Name = "x", EmitDefaultValue = false)]
    public int X { get; set; }

    [DataMember(Name = "y", EmitDefaultValue = false)]
    public int Y { get; set; }

    [DataMember(Name = "width", EmitDefaultValue = false)]
    public int Width { get; set; }

    [DataMember(Name = "height", EmitDefaultValue = false)]
    public int Height { get; set; }
}
