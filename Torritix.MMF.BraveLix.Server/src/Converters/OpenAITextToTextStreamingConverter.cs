/*
 * Converts one framework text-to-text output into one streamed chat completion chunk. Each chunk
 * carries the assistant message as a delta, with no finish reason and no tool calls.
 */
using System;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// OpenAITextToTextStreamingConverter
    /// </summary>
    public class OpenAITextToTextStreamingConverter() : IOutputConverter<CreateChatCompletionStreamResponse, TextToTextOutput>
    {
        /// <summary>
        /// The converter
        /// </summary>
        /// <param name="output">Framework output</param>
        /// <returns>Chat completion stream response.</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public CreateChatCompletionStreamResponse Convert(TextToTextOutput output)
        {
            var outputChat = output.Output;

            // Only a present assistant message can become a chunk; a null output message or any
            // other role throws.
            if (null == outputChat || outputChat.Role != Role.Assistant)
            {
                throw new InvalidOperationException("Unable to handle the output message");
            }

            var delta = new ChatCompletionStreamResponseDelta
            {
                Content = outputChat.Message,
                Role = ChatCompletionStreamResponseDelta.RoleEnum.Assistant,
                ToolCalls = [],
            };

            // Every chunk gets its own new GUID as its Id, so the chunks of one stream do not
            // share an Id.
            return new CreateChatCompletionStreamResponse
            {
                Id = Guid.NewGuid().ToString(),
                Created = (int)DateTime.UtcNow.Subtract(DateTime.UnixEpoch).TotalSeconds,
                Model = "N/A",
                Object = CreateChatCompletionStreamResponse.ObjectEnum.ChatCompletionChunkEnum,
                Choices =
                [
                    new CreateChatCompletionStreamResponseChoicesInner
                    {
                        // FinishReason stays null on every chunk, so this converter never marks
                        // the end of a stream itself.
                        Index = 0,
                        FinishReason = null,
                        Delta = delta,
                        Logprobs = null,
                    }
                ],
            };
        }

        /// <summary>
        /// Resets the stream enumerator
        /// </summary>
        public void Reset()
        {
            // Nothing is reset, because the converter keeps no state between calls.
            return;
        }
    }
}
