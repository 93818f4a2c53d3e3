namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// The input used in calls to ModelExecution.InvokeAsync() that perform text embedding
/// </summary>
/// <param name="Texts">The list of texts to generate embeddings for</param>
/// <param name="Language">The language of the input texts</param>
public record TextEmbeddingInput(
    string[] Texts,
    string Language) : IInput
{
    /// <summary>
    /// Converts the input to a dictionary
    /// </summary>
    public Dictionary<string, object> ToDictionary() =>
        new()
        {
            { nameof(Texts), Texts },
            { nameof(Language), Language }
        };

    /// <summary>
    /// Defines two inputs as equal if they contain the same texts and language
    /// </summary>
    public virtual bool Equals(TextEmbeddingInput? other)
        => other is not null
           && Texts.SequenceEqual(other.Texts)
           && Language == other.Language;

    /// <summary>
    /// Gets the hash code for this input tuple
    /// </summary>
    public override int GetHashCode() => (StructuralComparisons.StructuralEqualityComparer.GetHashCode(Texts), Language).GetHashCode();
}

/// <summary>
/// The output received from ModelExecution.InvokeAsync() performing text embedding generation
/// </summary>
/// <param name="Embeddings">The embedding vectors generated from the input texts</param>
public record TextEmbeddingOutput(
    float[][] Embeddings) : IOutput
{
    /// <summary>
    /// Converts the output to a dictionary
    /// </summary>
    public Dictionary<string, object> ToDictionary() =>
        new()
        {
            { nameof(Embeddings), Embeddings }
        };

    /// <summary>
    /// Defines two outputs as equal if their embeddings are structurally equal
    /// </summary>
    public virtual bool Equals(TextEmbeddingOutput? other)
        => other is not null
           && StructuralComparisons.StructuralEqualityComparer.Equals(Embeddings, other.Embeddings);

    /// <summary>
    /// Gets the hash code for this output
    /// </summary>
    public override int GetHashCode() => StructuralComparisons.StructuralEqualityComparer.GetHashCode(Embeddings);
}
