/*
 * Turns each streamed output chunk from the framework into an OpenAI-style chat completion chunk.
 * The instance remembers the id of the tool call being streamed, so later chunks of that call that
 * carry no id of their own reuse it. Any chunk whose delta has no tool calls clears the id through
 * Reset. Because this state lives on the instance, an instance follows one stream at a time, and
 * Reset starts it fresh.
 */
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;
using DotNext;
using Random = System.Random;

namespace Torritix.MMF.BraveLix.Server.Converters;

public class OpenAITextToTextWithToolsStreamingConverter :
    IOutputConverter<CreateChatCompletionStreamResponse, TextToTextWithToolsOutput>
{
    /// <summary>
    /// Holds the current tool call's id across successive tool-call chunks. It is null after Reset
    /// or after any chunk that is not a tool call.
    /// </summary>
    private string? _currentToolCallId;
    
    public void Reset()
    {
        _currentToolCallId = null;
    }
    
    public CreateChatCompletionStreamResponse Convert(TextToTextWithToolsOutput output)
    {
        if (output.Output is not { Role: Role.Assistant } assistantMessage)
        {
            throw new InvalidOperationException($"Unable to handle the output message");
        }

        // A tool-call chunk becomes a delta with one tool-call entry. A content chunk carries its
        // Content, and any other assistant message carries its Message. Non-tool deltas get an
        // empty tool-call list.
        var delta = assistantMessage switch
        {
            Chat.ToolCallChunk toolCallChunk =>
                new ChatCompletionStreamResponseDelta
                {
                    ToolCalls =
                    [
                        new ChatCompletionMessageToolCallChunk
                        {
                            Id = GetFunctionCallId(toolCallChunk.ToolCallId),
                            Type = ChatCompletionMessageToolCallChunk.TypeEnum.Function,
                            Function = new ChatCompletionMessageToolCallChunkFunction
                            {
                                Name = toolCallChunk.Name,
                                Arguments = toolCallChunk.Arguments
                            }
                        }
                    ],
                    Role = ChatCompletionStreamResponseDelta.RoleEnum.Assistant,
                },
            Chat.AssistantMessageChunk msg => new ChatCompletionStreamResponseDelta
            {
                Content = msg.Content,
                Role = ChatCompletionStreamResponseDelta.RoleEnum.Assistant,
                ToolCalls = new List<ChatCompletionMessageToolCallChunk>()
            },
            _ => new ChatCompletionStreamResponseDelta
            {
                Content = assistantMessage.Message,
                Role = ChatCompletionStreamResponseDelta.RoleEnum.Assistant,
                ToolCalls = new List<ChatCompletionMessageToolCallChunk>()
            }
        };
        
        // Example: a tool chunk with id "x", then a tool chunk with no id, gives "x" both times. A
        // text chunk then clears "x", so the next tool chunk without an id gets a new random id.
        if (delta.ToolCalls?.Count is null or 0)
        {
            Reset();
        }

        // Each chunk gets its own Guid id and one choice at index 0, with no finish reason and no
        // log probabilities.
        return new CreateChatCompletionStreamResponse
        {
            Id = Guid.NewGuid().ToString(),
            Created = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds,
            Model = "N/A",
            Object = CreateChatCompletionStreamResponse.ObjectEnum.ChatCompletionChunkEnum,
            Choices =
            [
                new CreateChatCompletionStreamResponseChoicesInner
                {
                    Index = 0,
                    FinishReason = null, 
                    Delta = delta,
                    Logprobs = null
                }
            ]
        };
    }

    private string GetFunctionCallId(string? providedId)
    {
        // A provided id replaces the remembered one, so a new call that carries its own id starts
        // a new sequence.
        if (providedId != null)
        {
            _currentToolCallId = providedId;
        }
        
        if (_currentToolCallId != null)
        {
            return _currentToolCallId;
        }
        // Reached only when no id has been seen since the last reset. It makes a random "call_" id
        // and remembers it for the chunks that follow.
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        var buffer = new char[8];
        Random.Shared.GetItems<char>(chars, buffer);
        _currentToolCallId = $"call_{string.Join("", buffer)}";
        return _currentToolCallId;
    } 
}
