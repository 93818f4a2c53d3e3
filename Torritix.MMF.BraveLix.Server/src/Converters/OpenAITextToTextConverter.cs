/*
 * Maps a chat completion request to the framework's text-to-text input, and maps the single
 * generated message back to a chat completion response. Messages become Chat items with their
 * roles. The token limit, sampling and penalty fields become generation parameters, but sampling
 * values left at their neutral setting are not forwarded. The response always holds exactly one
 * assistant choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// Converts OpenAI CreateChatCompletionRequest to TextToTextInput.
    /// </summary>
    public class OpenAITextToTextConverter
    {
        /// <summary>
        /// Converts OpenAI request to Framework inputs.
        /// </summary>
        /// <param name="request">OpenAI request.</param>
        /// <returns>TextToTextInput.</returns>
        /// <exception cref="NotSupportedException" />
        public static TextToTextInput InputConverter(CreateChatCompletionRequest request)
        {
            // Roles other than system, user and assistant throw NotSupportedException when ToArray
            // runs the mapping. Message content is passed through unchanged.
            var requestConversion = request.Messages?.Select(message =>
            {
                var content = message.Content;

                var role = message.Role switch
                {
                    ChatCompletionRequestMessage.RoleEnum.System => Role.System,
                    ChatCompletionRequestMessage.RoleEnum.User => Role.User,
                    ChatCompletionRequestMessage.RoleEnum.Assistant => Role.Assistant,
                    _ => throw new NotSupportedException($"{nameof(request)} has an invalid role: {message.Role}"),
                };

                return new Chat(content, role);
            }).ToArray();

            // A null Messages list yields an empty chat array rather than null.
            requestConversion ??= [];

            var genParamsBuilder = GenerationParams.Builder;

            // Null and zero both mean no limit is set. MaxCompletionTokens is checked after
            // MaxTokens, so when both are non-zero WithMaxNewTokens is called twice, with
            // MaxCompletionTokens last.
            if (request.MaxTokens.GetValueOrDefault() is not 0)
            {
                genParamsBuilder = genParamsBuilder.WithMaxNewTokens(request.MaxTokens!.Value);
            }

            if (request.MaxCompletionTokens.GetValueOrDefault() is not 0)
            {
                genParamsBuilder = genParamsBuilder.WithMaxNewTokens(request.MaxCompletionTokens!.Value);
            }

            var genParams = genParamsBuilder.WithBeamSampling(samplingBuilder =>
                {
                    // Each sampling value is forwarded only when it differs from its neutral
                    // value: N, Temperature and TopP when not 1, and TopLogprobs when not 0. For
                    // example, Temperature 1 leaves the builder's own temperature untouched.
                    if (request.N.HasValue && request.N != 1)
                    {
                        _ = samplingBuilder.WithNumBeams(request.N!.Value);
                    }

                    if (request.Temperature.HasValue && request.Temperature != 1)
                    {
                        _ = samplingBuilder.WithTemperature((float)request.Temperature!.Value);
                    }

                    if (request.TopLogprobs.HasValue && request.TopLogprobs != 0)
                    {
                        // The TopLogprobs count is passed on as the top-k value.
                        _ = samplingBuilder.WithTopK(request.TopLogprobs!.Value);
                    }

                    if (request.TopP.HasValue && request.TopP != 1)
                    {
                        _ = samplingBuilder.WithTopP((float)request.TopP!.Value);
                    }
                })
                .WithPenalties(penaltyBuilder =>
                {
                    // Unlike the sampling values, any present PresencePenalty, including 0, is
                    // forwarded as a float.
                    if (request.PresencePenalty.HasValue)
                    {
                        _ = penaltyBuilder.WithEndOfSequenceImportance((float)request.PresencePenalty.Value);
                    }
                })
                .Build();

            return new TextToTextInput(requestConversion, genParams);
        }

        /// <summary>
        /// Provides the converter for Output.
        /// </summary>
        /// <param name="output">TextToTextOutput.</param>
        /// <returns>Chat complete response.</returns>
        public static CreateChatCompletionResponse OutputConverter(TextToTextOutput output)
        {
            // Id is a fresh GUID for each response, and Created is whole seconds since the Unix
            // epoch in UTC, truncated to int.
            var response = new CreateChatCompletionResponse
            {
                Id = Guid.NewGuid().ToString(),
                Created = (int)DateTime.UtcNow.Subtract(DateTime.UnixEpoch).TotalSeconds,
                Model = "N/A",
                Object = CreateChatCompletionResponse.ObjectEnum.ChatCompletion,
                Choices =
                [
                    new CreateChatCompletionResponseChoicesInner
                    {
                        // There is exactly one choice, always at index 0, and it always finishes
                        // with Stop.
                        Index = 0,

                        Message = new ChatCompletionResponseMessage
                        {
                            Role = ChatCompletionResponseMessage.RoleEnum.Assistant,
                            Content = output.Output.Message,
                        },

                        Logprobs = null,

                        FinishReason = CreateChatCompletionResponseChoicesInner.FinishReasonEnum.Stop,
                    },
                ],
            };

            return response;
        }
    }
}
