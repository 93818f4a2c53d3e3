using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

/// <summary>
/// A model that answers a chat history with the next message, whole or streamed.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{B33FF0FC-8BC9-4947-AE4D-B56DEB09BB33}", "1.0")]
public interface ITextToText : IRunModel<TextToTextInput, TextToTextOutput>, IStreamModel<TextToTextInput, TextToTextOutput>
{
}
