using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The image of a segmentation, loaded as the model takes it.
/// </summary>
[DataContract]
public record CreateImageSegmentationRequest
{
    [JsonIgnore]
    public Torritix.ModelManagement.Framework.Imaging.Image? ImageCC { get; set; }
}
