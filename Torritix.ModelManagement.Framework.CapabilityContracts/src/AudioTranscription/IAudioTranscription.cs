using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;

/// <summary>
/// A model that transcribes speech.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{BEB732CF-60B0-4CD4-A891-1F81C5E28524}", "1.0")]
public interface IAudioTranscription : IRunModel<AudioTranscriptionInput, AudioTranscriptionOutput>
{
}
