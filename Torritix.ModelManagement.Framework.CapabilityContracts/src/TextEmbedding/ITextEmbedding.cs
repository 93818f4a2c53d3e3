using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;

/// <summary>
/// A model that turns texts into embedding vectors.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{AD16918B-8C6D-4E86-8CF7-A47518912978}", "1.0")]
public interface ITextEmbedding : IRunModel<TextEmbeddingInput, TextEmbeddingOutput>
{
}
