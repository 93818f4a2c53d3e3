/*
 * Translates between the chat completion request and response models and the framework's
 * text-to-text input and output. InputConverter maps each incoming message to a Chat by its role
 * and pairs that history with generation parameters. OutputConverter accepts only an assistant
 * Chat and wraps its text in a completion message.
 */
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.MMF.BraveLix.Server.Models;
using System;
using System.Linq;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    public class LlamaStackTextToTextConverter
    {
        public static TextToTextInput InputConverter(ChatCompletionRequest request)
        {
            Chat ConvertOpenAIMessage(ChatCompletionRequestMessagesInner message)
            {
                // User, Assistant and System map one to one, and a null Content becomes an empty
                // string. Any other role throws NotSupportedException, which aborts the whole
                // conversion.
                return message.Role switch
                {
                    ChatCompletionRequestMessagesInner.RoleEnum.User
                        => new Chat(message.Content ?? string.Empty, Role.User),
                    ChatCompletionRequestMessagesInner.RoleEnum.Assistant
                        => new Chat(message.Content ?? string.Empty, Role.Assistant),
                    ChatCompletionRequestMessagesInner.RoleEnum.System
                        => new Chat(message.Content ?? string.Empty, Role.System),
                    _ => throw new NotSupportedException($"{"request"} has an invalid role: {message?.Role}")
                };
            }
            // A null Messages list gives an empty history instead of an exception, and message
            // order is kept.
            Chat[] hist = request.Messages?.Select(ConvertOpenAIMessage).ToArray() ?? [];
            // Only Messages is read from the request; the generation parameters come from the
            // builder alone.
            GenerationParams p = GenerationParams.Builder.Build();
            return new TextToTextInput(hist, p);
        }

        public static LlamastackInferenceChatCompletionPost200Response OutputConverter(TextToTextOutput output)
        {
            Chat? c = output.Output;
            // A missing output, or one whose role is not Assistant, throws instead of producing a
            // response.
            if (c is null || c.Role != Role.Assistant)
            {
                throw new InvalidOperationException("Failed to handle output type");
            }

            // StopReason is always EndOfMessage, because the output carries no stop information to
            // copy.
            return new LlamastackInferenceChatCompletionPost200Response()
            {
                CompletionMessage = new CompletionMessage()
                {
                    Content    = c.Message,
                    StopReason = StopReason.EndOfMessage,
                    Role       = CompletionMessage.RoleEnum.Assistant
                }
            };
        }
    }
}
