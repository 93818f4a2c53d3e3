using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The image of an upscaling, loaded as the model takes it.
/// </summary>
[DataContract]
public record CreateImageVariationRequest
{
    [DataMember(Name = "model", EmitDefaultValue = false)]
    public string ModelName { get; set; } = string.Empty;

    [JsonIgnore]
    public Torritix.ModelManagement.Framework.Imaging.Image? ImageCC { get; set; }
}
