/*
 * Translates between OpenAI-style chat completion models and the framework's
 * text-to-text-with-tools input and output. InputConverter maps each request message to a Chat
 * record and inserts the tool definitions after a leading system prompt, or at the front when
 * there is none. It also builds generation parameters from the request's sampling fields.
 * OutputConverter wraps one assistant message, and any tool calls it has, into a one-choice
 * response, giving a random "call_" id from GetFunctionCallId to each tool call that has no id. No
 * state is kept between calls.
 */
using System.Runtime.CompilerServices;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;
using Torritix.MMF.BraveLix.Server.Models;
using DotNext;
using Newtonsoft.Json;
using Random = System.Random;

namespace Torritix.MMF.BraveLix.Server.Converters;

public class OpenAITextToTextWithToolsConverter
{
    public static TextToTextWithToolsInput InputConverter(CreateChatCompletionRequest request)
    {
        // A null Messages list becomes an empty array, so it reaches the empty check below and
        // throws.
        var chats = request.Messages?.Select(ConvertOpenAIMessage).ToArray() ?? [];
        
        if (chats.Length == 0)
        {
            throw new ArgumentException($"An empty message is not allowed");
        }

        if (request.Tools != null && request.Tools.Count > 0)
        {
            // Each tool's Function object is serialized to a JSON string with Newtonsoft, and that
            // string is the whole tool definition passed on.
            var toolsInput = new Chat.ToolsDefinitionMessage(request.Tools.Select(t =>
            {
                return new Chat.Tool(
                    JsonConvert.SerializeObject(t.Function)
                );
            }).ToArray());

            // Example: [System, User] becomes [System, Tools, User], and [User, Assistant] becomes
            // [Tools, User, Assistant]. A lone system prompt gives [System, Tools].
            chats = chats[0] is Chat.SystemPrompt ? 
                [chats[0], toolsInput, ..chats.Length >= 2 ? chats[1..] : []] : 
                [toolsInput, ..chats];
        }

        var generationParamsBuilder = GenerationParams.Builder;

        if (request.MaxTokens is { } maxTokens and not 0)
        {
            generationParamsBuilder = generationParamsBuilder.WithMaxNewTokens(maxTokens);
        }
        
        // This runs after MaxTokens, so when both are non-zero MaxCompletionTokens wins. A value
        // of zero counts as unset.
        if (request.MaxCompletionTokens is { } maxCompletionTokens and not 0)
        {
            generationParamsBuilder = generationParamsBuilder.WithMaxNewTokens(maxCompletionTokens);
        }

        var generationParams = generationParamsBuilder
            .WithBeamSampling(builder =>
            {
                // A value of 1 counts as "not set" for N, Temperature and TopP, so an explicit 1
                // leaves the builder's default in place. Example: Temperature 0.7 is passed on,
                // while 1.0 is skipped.
                const int defaultValue = 1;
                if (request.N != null && request.N != defaultValue)
                {
                    builder.WithNumBeams(request.N.Value);
                }

                if (request.Temperature != null && request.Temperature != defaultValue)
                {
                    builder.WithTemperature((float)request.Temperature.Value);
                }

                // TopLogprobs is passed on as the top-k value, and zero skips it.
                if (request.TopLogprobs != null && request.TopLogprobs != 0)
                {
                    builder.WithTopK(request.TopLogprobs.Value);
                }

                if (request.TopP != null && request.TopP != defaultValue)
                {
                    builder.WithTopP((float)request.TopP.Value);
                }
            })
            .WithPenalties(builder =>
            {
                // PresencePenalty is passed on as end-of-sequence importance, and unlike the other
                // fields, zero is still applied.
                if (request.PresencePenalty.HasValue)
                {
                    builder.WithEndOfSequenceImportance((float)request.PresencePenalty.Value);
                }
            })
            .Build();

        return new TextToTextWithToolsInput(chats, generationParams);
        
        // Null Content becomes an empty string for every role. Function and Tool roles both become
        // tool results that carry the caller's ToolCallId. Any other role throws
        // NotSupportedException.
        Chat ConvertOpenAIMessage(ChatCompletionRequestMessage message)
        {
            return message.Role switch
            {
                ChatCompletionRequestMessage.RoleEnum.User => new Chat.UserMessage(message.Content ?? string.Empty),
                ChatCompletionRequestMessage.RoleEnum.Assistant => new Chat.AssistantMessage(
                    message.Content ?? string.Empty,
                    message.ToolCalls?.Select(t =>
                        new Chat.ToolCall(t.Function.Name, t.Function.Arguments) { ToolCallId = t.Id }).ToArray()),
                ChatCompletionRequestMessage.RoleEnum.System => new Chat.SystemPrompt(message.Content ?? string.Empty),
                ChatCompletionRequestMessage.RoleEnum.Function or
                    ChatCompletionRequestMessage.RoleEnum.Tool => new Chat.ToolCallResultMessage(
                        message.Content ?? string.Empty)
                    {
                        ToolCallId = message.ToolCallId
                    },
                _ => throw new NotSupportedException($"{nameof(request)} has an invalid role: {message?.Role}")
            };
        }
    }

    public static CreateChatCompletionResponse OutputConverter(TextToTextWithToolsOutput output)
    {
        // Only an output whose message has the Assistant role is accepted. Anything else throws.
        if (output.Output is not { Role: Role.Assistant } assistantMessage)
        {
            throw new InvalidOperationException($"Unable to handle the output message");
        }
        
        // Tool calls are read only when the message is a Chat.AssistantMessage. Other
        // assistant-role types, and messages with null ToolCalls, give a null ToolCalls list.
        var toolCalls = assistantMessage is Chat.AssistantMessage asMessage ? asMessage.ToolCalls?.Select(t =>
            new ChatCompletionMessageToolCall
            {
                Function = new ChatCompletionMessageToolCallFunction
                {
                    Arguments = t.Arguments,
                    Name = t.Name
                },
                Type = ChatCompletionMessageToolCall.TypeEnum.Function,
                Id = t.ToolCallId ?? GetFunctionCallId()
            }).ToList() : null;
        
        var message = new ChatCompletionResponseMessage
        {
            Role = ChatCompletionResponseMessage.RoleEnum.Assistant,
            ToolCalls = toolCalls,
            Content = assistantMessage.Message ?? string.Empty,
        };

        // Each response gets a fresh Guid id and the placeholder model "N/A". Created is whole
        // Unix seconds since 1970-01-01 UTC, cast to int.
        return new CreateChatCompletionResponse
        {
            Id = Guid.NewGuid().ToString(),
            Created = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds,
            Model = "N/A",
            Object = CreateChatCompletionResponse.ObjectEnum.ChatCompletion,
            Choices =
            [
                new CreateChatCompletionResponseChoicesInner
                {
                    // There is always one choice, and it always reports Stop, even when tool calls
                    // are returned.
                    Index = 0,
                    Message = message,
                    Logprobs = null,
                    FinishReason =
                        CreateChatCompletionResponseChoicesInner.FinishReasonEnum.Stop
                }
            ]
        };
    }

    /// <summary>
    /// Draws 8 characters from the 62-character alphabet with Random.Shared, giving ids such as
    /// "call_aZ3k9QmB".
    /// </summary>
    private static string GetFunctionCallId()
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        var buffer = new char[8];
        Random.Shared.GetItems<char>(chars, buffer);
        return $"call_{string.Join("", buffer)}";
    } 
}
