using Torritix.ModelManagement.Framework.Imaging;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.ImageSuperresolution;

/// <summary>
/// Width and Height in pixels
/// </summary>
/// <param name="Width">Width in pixels</param>
/// <param name="Height">Height in pixels</param>
public record SizeSpec(int Width, int Height);

/// <summary>
/// Input model for image upscaling.
/// </summary>
/// <param name="Image">The input image.</param>
/// <param name="OutputSize">The desired output size.</param>
public record ImageUpscalingInput(Image Image, SizeSpec OutputSize) : IInput
{
    /// <summary>
    /// OutputSize goes in as the whole SizeSpec record rather than as separate width and height
    /// entries. The keys are the property names.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>
        {
            { nameof(Image), Image },
            { nameof(OutputSize), OutputSize }
        };

        return result;
    }
}

/// <summary>
/// Output model for image upscaling.
/// </summary>
/// <param name="Image">The upscaled image.</param>
public record ImageUpscalingOutput(Image Image) : IOutput
{
    /// <summary>
    /// The key matches the property name, as it does in the input.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            { nameof(Image), Image }
        };
    }
}
