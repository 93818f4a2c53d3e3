using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranslation;

/// <summary>
/// A model that translates speech into English text.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{A3E1592F-1DBA-4734-98A3-8B51EF23D810}", "1.0")]
public interface IAudioTranslation : IRunModel<AudioTranslationInput, AudioTranslationOutput>
{
}
