using System.Collections;
using Torritix.ModelManagement.Framework.Imaging;
using Torritix.ModelManagement.Framework.Interfaces;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;

/// <summary>
/// Instances come only from the builder or JSON deserialization. Equality is defined by the members
/// below rather than by array references.
/// </summary>
public record MultimodalEmbeddingInput : IInput
{
    /// <summary>
    /// Newtonsoft.Json can bind this non-public constructor because it is marked, matching
    /// parameters to properties by name.
    /// </summary>
    [JsonConstructor]
    private protected MultimodalEmbeddingInput(Image[] images, string[] texts, string language)
    {
        Images = images;
        Texts = texts;
        Language = language;
    }

    /// <summary>
    /// Gets a builder instance for constructing multimodal embedding inputs
    /// </summary>
    /// <returns>A builder instance for constructing multimodal embedding inputs</returns>
    [JsonIgnore]
    public static IMultimodalEmbeddingInputBuilder Builder => new MultimodalEmbeddingInputBuilder();

    /// <summary>
    /// Gets the input images for the model inference
    /// </summary>
    /// <returns>The input images for the model inference</returns>
    public Image[] Images { get; private init; }

    /// <summary>
    /// Gets the input texts for the model inference
    /// </summary>
    /// <returns>The input texts for the model inference</returns>
    public string[] Texts { get; private init; }

    /// <summary>
    /// Gets the language for the model inference
    /// </summary>
    /// <returns>The language for the model inference</returns>
    /// <remarks>Acceptable values for <paramref name="Language"/> is defined by the exported model capability implementation.</remarks>
    public string Language { get; private init; }

    /// <summary>
    /// The dictionary holds the property arrays themselves, so changing an element shows through
    /// the record.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>
        {
            { nameof(Images), Images },
            { nameof(Texts), Texts },
            { nameof(Language), Language }
        };

        return result;
    }

    /// <summary>
    /// Arrays compare element by element. Language compares ignoring case, so "EN" and "en" are
    /// equal.
    /// </summary>
    public virtual bool Equals(MultimodalEmbeddingInput other)
    {
        return other is not null
            && StructuralComparisons.StructuralEqualityComparer.Equals(Images, other.Images)
            && StructuralComparisons.StructuralEqualityComparer.Equals(Texts, other.Texts)
            && (Language == null && other.Language == null || string.Equals(Language, other.Language, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Language is left out of the hash because its equality ignores case. Equal records must still
    /// hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(
            StructuralComparisons.StructuralEqualityComparer.GetHashCode(Images),
            StructuralComparisons.StructuralEqualityComparer.GetHashCode(Texts));
    }

    /// <summary>
    /// Each read of Builder returns a fresh builder, so separate callers never share state.
    /// </summary>
    private class MultimodalEmbeddingInputBuilder : IMultimodalEmbeddingInputBuilder
    {
        private readonly List<Image> _images = new();
        private readonly List<string> _texts = new();
        private string _language;

        /// <summary>
        /// Add images to be used as input for the model inference
        /// </summary>
        /// <param name="images">One or more images to be used as input for the model inference</param>
        /// <returns>The same builder instance</returns>
        public IMultimodalEmbeddingInputBuilder AddImages(params Image[] images)
        {
            // Repeated calls append, and duplicates are kept in order. Passing a null array makes
            // AddRange throw ArgumentNullException.
            _images.AddRange(images);
            return this;
        }

        /// <summary>
        /// Add texts to be used as input for the model inference
        /// </summary>
        /// <param name="texts">One or more text to be used as input for the model inference</param>
        /// <returns>The same builder instance</returns>
        public IMultimodalEmbeddingInputBuilder AddTexts(params string[] texts)
        {
            _texts.AddRange(texts);
            return this;
        }

        /// <summary>
        /// Constructs the multimodal embedding input
        /// </summary>
        /// <returns>The multimodal embedding input</returns>
        /// <exception cref="InvalidOperationException">Thrown when the multimodal embedding input configuration is invalid</exception>
        public MultimodalEmbeddingInput Build()
        {
            // A language is required only when texts are present. An input with only images may
            // carry a null language. A whitespace-only language counts as missing.
            if (_texts.Count > 0 && string.IsNullOrWhiteSpace(_language))
            {
                throw new InvalidOperationException("Texts were provided but no language was specified");
            }

            // ToArray copies the lists, so later calls on this builder do not change an input that
            // was already built. Further Add calls keep appending to what is already there.
            return new MultimodalEmbeddingInput(_images.ToArray(), _texts.ToArray(), _language);
        }

        /// <summary>
        /// Set the language for the multimodal embedding input
        /// </summary>
        /// <param name="language">The language</param>
        /// <returns>The same builder instance</returns>
        /// <remarks>Acceptable values for <paramref name="language"/> is defined by the exported model capability implementation.</remarks>
        public IMultimodalEmbeddingInputBuilder WithLanguage(string language)
        {
            // The last call wins, and passing null clears the language again.
            _language = language;
            return this;
        }
    }
}
