using Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;
using Torritix.ModelManagement.Framework.Middleware;

namespace Torritix.Tests.ModelManagement;

/// <summary>
/// 186 and 185: a job carries its input as JSON (ModelInput); the model reads it back as its capability's input and
/// turns the chat history into the prompt context. The history's message kinds survive the trip.
/// </summary>
public class ModelInputTests
{
    [Fact]
    public void AToolChatReadBackFromTheJobInputGivesTheSamePromptContext()
    {
        Chat[] history =
        [
            new Chat.SystemPrompt("be brief"),
            new Chat.ToolsDefinitionMessage([new Chat.Tool("{\"name\":\"clock\"}")]),
            new Chat.UserMessage("time?"),
            new Chat.AssistantMessage(null, [new Chat.ToolCall("clock", "{}") { ToolCallId = "1" }]),
            new Chat.ToolCallResultMessage("noon") { ToolCallId = "1" },
        ];
        var input = new TextToTextWithToolsInput(history, GenerationParams.Builder.WithMaxNewTokens(64).Build());

        var read = ModelInput.FromInput(input).ToInput<TextToTextWithToolsInput>();
        var context = read.Convert();

        Assert.Equal(["system", "user", "assistant", "tool"], context.Messages.Select(m => m.Role));
        Assert.Equal(["be brief", "time?", null, "noon"], context.Messages.Select(m => m.Content));
        Assert.Equal("clock", Assert.Single(context.Messages[2].ToolCalls).Name);
        Assert.Single(context.Tools);
        Assert.Equal(64, read.GenerationParams.MaxNewTokens);
    }
}
