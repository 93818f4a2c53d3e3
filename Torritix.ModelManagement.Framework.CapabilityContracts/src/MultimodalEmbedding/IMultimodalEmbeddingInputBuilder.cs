namespace Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;

using Torritix.ModelManagement.Framework.Imaging;

/// <summary>
/// The Builder for <see cref="MultimodalEmbeddingInput"/>.
/// </summary>
public interface IMultimodalEmbeddingInputBuilder
{
    /// <summary>
    /// Add images.
    /// </summary>
    /// <param name="images">The images.</param>
    /// <returns>The builder.</returns>
    IMultimodalEmbeddingInputBuilder AddImages(params Image[] images);

    /// <summary>
    /// Add texts.
    /// </summary>
    /// <param name="texts">The texts.</param>
    /// <returns>The builder.</returns>
    IMultimodalEmbeddingInputBuilder AddTexts(params string[] texts);

    /// <summary>
    /// With language.
    /// </summary>
    /// <param name="language">The text language.</param>
    /// <returns>The builder.</returns>
    IMultimodalEmbeddingInputBuilder WithLanguage(string language);

    /// <summary>
    /// Builder of <see cref="MultimodalEmbeddingInput"/>.
    /// </summary>
    /// <returns>The multimodal embedding input.</returns>
    MultimodalEmbeddingInput Build();
}
