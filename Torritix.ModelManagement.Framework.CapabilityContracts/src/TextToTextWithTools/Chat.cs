namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;

/// <summary>
/// One message of a tool-calling chat: its text and its role. The nested records are the kinds of
/// message that TextToTextWithToolsInput.Convert tells apart.
/// </summary>
/// <param name="Message">The text of the message.</param>
/// <param name="Role">Who sent the message.</param>
public record Chat(string? Message, Role Role)
{
    /// <summary>The system prompt.</summary>
    public record SystemPrompt(string Content) : Chat(Content, Role.System);

    /// <summary>A message from the user.</summary>
    public record UserMessage(string Content) : Chat(Content, Role.User);

    /// <summary>A message from the assistant, with the tools it calls, if any.</summary>
    public record AssistantMessage(string? Content, ToolCall[]? ToolCalls = null) : Chat(Content, Role.Assistant);

    /// <summary>A part of an assistant message while it streams.</summary>
    public record AssistantMessageChunk(string? Content) : Chat(Content, Role.Assistant);

    /// <summary>A part of a tool call while it streams.</summary>
    public record ToolCallChunk(string? Name, string? Arguments) : Chat(null, Role.Assistant)
    {
        public string? ToolCallId { get; init; }
    }

    /// <summary>The result of a tool call, for the call with ToolCallId.</summary>
    public record ToolCallResultMessage(string Content) : Chat(Content, Role.ToolResult)
    {
        public string? ToolCallId { get; init; }
    }

    /// <summary>The tools that the model may call.</summary>
    public record ToolsDefinitionMessage(Tool[] Tools) : Chat(null, Role.Tools);

    /// <summary>A tool, given by its function definition as JSON.</summary>
    public record Tool(string Function);

    /// <summary>A call of the function Name with its JSON Arguments.</summary>
    public record ToolCall(string Name, string Arguments)
    {
        public string? ToolCallId { get; init; }
    }
}
