/*
 * Carries image and text embeddings as jagged float arrays, with equality and hashing that compare
 * array contents rather than array references, so two outputs holding equal values are equal.
 */
using System.Collections;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;

/// <summary>
/// Represents the multimodal embedding model output.
/// </summary>
/// <param name="ImageEmbeddings">The output image embeddings.</param>
/// <param name="TextEmbeddings">The output text embeddings.</param>
public record MultimodalEmbeddingOutput(float[][] ImageEmbeddings, float[][] TextEmbeddings) : IOutput
{
    public Dictionary<string, object> ToDictionary()
    {
        // The dictionary holds the arrays themselves, so changes made through it show in this
        // record.
        return new Dictionary<string, object>
        {
            [nameof(ImageEmbeddings)] = ImageEmbeddings,
            [nameof(TextEmbeddings)] = TextEmbeddings
        };
    }

    public virtual bool Equals(MultimodalEmbeddingOutput other)
    {
        if (other is null)
        {
            return false;
        }

        // The structural comparer descends into each inner float array, so [[1,2]] equals a
        // separate [[1,2]], while arrays of different lengths compare unequal.
        return StructuralComparisons.StructuralEqualityComparer.Equals(ImageEmbeddings, other.ImageEmbeddings)
            && StructuralComparisons.StructuralEqualityComparer.Equals(TextEmbeddings, other.TextEmbeddings);
    }

    public override int GetHashCode()
    {
        // Hashes use the same structural comparer, so equal outputs get equal hash codes.
        return HashCode.Combine(
            StructuralComparisons.StructuralEqualityComparer.GetHashCode(ImageEmbeddings),
            StructuralComparisons.StructuralEqualityComparer.GetHashCode(TextEmbeddings));
    }

    public void Deconstruct(out float[][] ImageEmbeddings, out float[][] TextEmbeddings)
    {
        // Hands out the stored array references, not copies.
        ImageEmbeddings = this.ImageEmbeddings;
        TextEmbeddings = this.TextEmbeddings;
    }
}
