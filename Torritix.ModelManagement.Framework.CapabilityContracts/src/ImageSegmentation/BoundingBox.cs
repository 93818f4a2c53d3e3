namespace Torritix.ModelManagement.Framework.CapabilityContracts.ImageSegmentation;

/// <summary>
/// Represents a single bounding box corresponding to a class.
/// </summary>
/// <param name="ClassName">The class name of the bounding box.</param>
/// <param name="X">The X-coordinate of the bounding box.</param>
/// <param name="Y">The Y-coordinate of the bounding box.</param>
/// <param name="Width">The width of the bounding box.</param>
/// <param name="Height">The height of the bounding box.</param>
/// <param name="Confidence">The confidence level of the bounding box.</param>
public record BoundingBox(string ClassName, int X, int Y, int Width, int Height, float Confidence);
