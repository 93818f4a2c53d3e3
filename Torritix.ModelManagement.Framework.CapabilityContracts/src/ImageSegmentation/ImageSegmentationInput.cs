using Torritix.ModelManagement.Framework.Imaging;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.ImageSegmentation;

/// <param name="IntersectionOverUnion">
/// Threshold value for the IoU [0.0, 1.0].
/// </param>
/// <param name="PredictionConfidence">
/// Threshold value for the model confidence [0.0, 1.0]
/// </param>
public record ConfidenceThresholds(float IntersectionOverUnion, float PredictionConfidence);

/// <summary>
/// Represents the image segmentation model input.
/// </summary>
/// <param name="Image">
/// The input image to run the inference on.
/// </param>
/// <param name="Thresholds">
/// The confidence score thresholds for the model prediction.
/// </param>
public record ImageSegmentationInput(Image Image, ConfidenceThresholds Thresholds) : IInput
{
    /// <summary>
    /// Thresholds go in as the whole record. The [0.0, 1.0] ranges are not enforced by this type.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>
        {
            { nameof(Image), Image },
            { nameof(Thresholds), Thresholds }
        };

        return result;
    }
}
