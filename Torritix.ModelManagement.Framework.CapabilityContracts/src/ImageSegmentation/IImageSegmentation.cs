using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.ImageSegmentation;

/// <summary>
/// A model that finds the objects of an image as bounding boxes.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{527E8BAB-B9A2-4268-A7B7-E64D72455312}", "1.0")]
public interface IImageSegmentation : IRunModel<ImageSegmentationInput, ImageSegmentationOutput>
{
}
