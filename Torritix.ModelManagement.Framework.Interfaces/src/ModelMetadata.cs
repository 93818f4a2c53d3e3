/*
 * Defines immutable data shapes for a chat prompt. Messages carry a role, content and optional
 * tool calls, and each tool call keeps its arguments as a single string. Tools carry an untyped
 * function object. A prompt context holds messages, optional tools and a flag for adding a
 * generation prompt.
 */
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Interfaces;

#pragma warning disable S1118

public readonly struct ToolCall
{
    public string Name { get; init; }
    public string Arguments { get; init; }
}

public readonly struct Message
{
    public string Role { get; init; }
    public string Content { get; init; }
    public List<ToolCall>? ToolCalls { get; init; }
}

public readonly struct Tool
{
    public object Function { get; init; }
}

public readonly struct DefaultPromptContext
{
    public List<Message> Messages { get; init; }
    public List<Tool>? Tools { get; init; }
    public bool AddGenerationPrompt { get; init; }
}
