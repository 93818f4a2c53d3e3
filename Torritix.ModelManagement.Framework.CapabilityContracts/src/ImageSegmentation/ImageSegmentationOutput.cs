namespace Torritix.ModelManagement.Framework.CapabilityContracts.ImageSegmentation;

using System.Collections;
using Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents a stack of Bounding Boxes that can be used for downstream use
/// </summary>
/// <param name="BoundingBoxes">The bounding boxes organized as a stack</param>.
public record ImageSegmentationOutput(BoundingBox[] BoundingBoxes) : IOutput
{
    /// <summary>
    /// Converts the output to a dictionary.
    /// </summary>
    /// <returns>The output values keyed by name.</returns>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object> { ["BoundingBoxes"] = this.BoundingBoxes };
    }

    /// <summary>
    /// Compares the bounding boxes element by element.
    /// </summary>
    /// <param name="other">The other output.</param>
    /// <returns>True when both hold equal bounding boxes.</returns>
    public virtual bool Equals(ImageSegmentationOutput? other)
    {
        if (other is null)
        {
            return false;
        }

        // Default record equality would compare the array by reference. This matches boxes by
        // length, order and each box's own Equals, and treats two null arrays as equal.
        return StructuralComparisons.StructuralEqualityComparer.Equals(this.BoundingBoxes, other.BoundingBoxes);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Uses the same element-wise rule as Equals, so equal outputs hash alike.
        return StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.BoundingBoxes);
    }
}
