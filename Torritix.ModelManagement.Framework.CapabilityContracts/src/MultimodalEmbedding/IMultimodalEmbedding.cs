using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;

/// <summary>
/// A model that turns texts and images into embedding vectors of one space.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{B38F742D-09CB-4A41-B9AD-28B0FC8858EF}", "1.0")]
public interface IMultimodalEmbedding : IRunModel<MultimodalEmbeddingInput, MultimodalEmbeddingOutput>
{
}
