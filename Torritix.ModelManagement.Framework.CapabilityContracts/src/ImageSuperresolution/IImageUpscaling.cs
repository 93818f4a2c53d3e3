using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.ImageSuperresolution;

/// <summary>
/// A model that upscales an image.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{306007C6-3EDF-4C36-BE09-ED07D4450EB8}", "1.0")]
public interface IImageUpscaling : IRunModel<ImageUpscalingInput, ImageUpscalingOutput>
{
}
