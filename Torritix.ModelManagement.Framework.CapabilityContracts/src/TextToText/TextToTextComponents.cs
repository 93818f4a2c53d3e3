/*
 * Defines the chat-style input and output records for text-to-text models and exposes their fields
 * as dictionaries keyed by property name. The input also turns its history into a prompt context
 * with lowercase role names.
 */
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

public record Chat(string Message, Role Role);

public record TextToTextInput(Chat[] History, GenerationParams GenerationParams) : IInput, IPromptFormattable<DefaultPromptContext>
{
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            { nameof(History), History },
            { nameof(GenerationParams), GenerationParams }
        };
    }
    /// <summary>
    /// Compares histories element by element, because arrays would otherwise compare by reference.
    /// Chat and GenerationParams are records, so their members compare by value.
    /// </summary>
    public virtual bool Equals(TextToTextInput? other)
    {
        if (other is null)
        {
            return false;
        }

        return History.SequenceEqual(other.History) && GenerationParams == other.GenerationParams;
    }

    /// <summary>
    /// Hashes each chat in order, so inputs that are equal under Equals produce the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = new HashCode();
        if (History is not null)
        {
            foreach (var chat in History)
            {
                hash.Add(chat);
            }
        }
        hash.Add(GenerationParams);
        return hash.ToHashCode();
    }

    public DefaultPromptContext Convert()
    {
        var historyList = History.ToList();
        // Every message gets null tool calls, and the context asks for a generation prompt after
        // the history. A Role value outside the three listed throws ArgumentException.
        return new DefaultPromptContext
        {
            Messages = historyList.Select(m => m.Role switch
            {
                Role.System => new Message { Role = "system", Content = m.Message, ToolCalls = null },
                Role.User => new Message { Role = "user", Content = m.Message, ToolCalls = null },
                Role.Assistant => new Message { Role = "assistant", Content = m.Message, ToolCalls = null },
                _ => throw new ArgumentException($"Unknown message {m}")
            }).ToList(),
            Tools = null,
            AddGenerationPrompt = true
        };
    }
}

public record TextToTextOutput(Chat Output) : IOutput
{
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            { nameof(Output), Output }
        };
    }
}
