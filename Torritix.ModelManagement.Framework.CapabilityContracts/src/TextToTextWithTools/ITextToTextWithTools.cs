using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;

/// <summary>
/// A model that answers a chat history, which may define tools and hold tool calls, whole or streamed.
/// The model id below is new: it was made for this interface when the capability contract was written.
/// </summary>
[CapabilityContract]
[ModelInterface("{DC01EC4A-A42F-4D00-924C-7C0FB09A27E7}", "1.0")]
public interface ITextToTextWithTools : IRunModel<TextToTextWithToolsInput, TextToTextWithToolsOutput>, IStreamModel<TextToTextWithToolsInput, TextToTextWithToolsOutput>
{
}
