/*
 * Streams chat completion chunks from a model to the caller. A background task makes the model
 * call, which pushes each result through a shared task connector. The public iterator then reads
 * that connector back and yields the chunks. Chunks are passed on one step late, so the last one
 * can still be given a finish reason. If the model produced no output at all, a single empty
 * closing chunk is made and sent instead.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;
using Torritix.MMF.BraveLix.Server.Models;
using Microsoft.Extensions.Logging;

namespace Torritix.MMF.BraveLix.Server.Streamers;

public class OpenAIChatStream : IChatStreamers<CreateChatCompletionStreamResponse, CreateChatCompletionRequest>
{
    private IModelCaller<CreateChatCompletionRequest, CreateChatCompletionStreamResponse> _modelCaller;
    private ILogger _logger;
    /// <summary>
    /// The producer writes chunks, errors and the completion marker into this connector, and
    /// ProcessChannelAsync reads them back in order.
    /// </summary>
    private ITaskConnector<ModelStreamResult<CreateChatCompletionStreamResponse>> _connector;
    /// <summary>
    /// Set for each request before reading begins, and used only as the Model of the synthesized
    /// closing chunk.
    /// </summary>
    private string _model;

    public OpenAIChatStream(IModelCaller<CreateChatCompletionRequest, CreateChatCompletionStreamResponse> textToText, ILogger log, ITaskConnector<ModelStreamResult<CreateChatCompletionStreamResponse>> connector) {
        _modelCaller = textToText;
        _logger = log;
        _connector = connector;
        _model = String.Empty;
    }

    /// <summary>
    /// Sends the model output token by token as the tokens become available from the LLM
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns>Messages containing a single token of content</returns>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ArgumentException"></exception>
    public async IAsyncEnumerable<CreateChatCompletionStreamResponse> StreamChatCompletionAsync(CreateChatCompletionRequest request, [EnumeratorCancellation] CancellationToken cancellationToken) {
        if (request == null) {
            _logger.LogError("Received a null request in StreamChatCompletion.");
            throw new ArgumentNullException(nameof(request));
        }
        // A lifted comparison against a null count is false, so only a Messages list that exists
        // and is empty throws here.
        if (request?.Messages?.Count <= 0) {
            _logger.LogError("Request was sent with empty message array");
            throw new ArgumentException("Request was sent with empty message array", nameof(request.Messages));
        }
        _model = request?.Model ?? string.Empty;
        // The task is discarded, so a failure in the model call reaches the reader only as the
        // error result written to the connector in the catch below.
        _ = Task.Factory.StartNew(async () => {
            try {
                await _modelCaller.StreamAsync(request!, _connector.Write, request?.Model ?? string.Empty, cancellationToken: cancellationToken);
            } catch (Exception ex) {
                _connector.Write(new ModelStreamResult<CreateChatCompletionStreamResponse>(ex));
            }
        }, cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        await foreach (var response in ProcessChannelAsync(cancellationToken)) {
            yield return response;
        }
    }

    /// <summary>
    /// Holds back each chunk until the next one arrives. With chunks A, B and then Completed, A is
    /// yielded when B arrives, and B is yielded last, carrying the finish reason.
    /// </summary>
    private async IAsyncEnumerable<CreateChatCompletionStreamResponse> ProcessChannelAsync([EnumeratorCancellation] CancellationToken cancellationToken) {
        string id = Guid.NewGuid().ToString();
        CreateChatCompletionStreamResponseChoicesInner.FinishReasonEnum _reason = CreateChatCompletionStreamResponseChoicesInner.FinishReasonEnum.Stop;
        CreateChatCompletionStreamResponse? final = null!;
        await foreach (var chunk in _connector.ReadAllAsync(cancellationToken)) {
            // On cancellation the iterator ends at once, and no closing chunk is sent.
            if (cancellationToken.IsCancellationRequested) {
                yield break;
            }
            else if (chunk.Error is not null) {
                _logger.LogWarning(chunk.Error, "Error streaming model responses");
                // Rethrows the producer's exception to the consumer after logging it.
                throw chunk.Error!;
            }
            else if (chunk.Completed) {
                // Breaks before yielding, so the last real chunk is still held in final for the
                // closing step.
                break;
            }
            else if (final is not null) {
                yield return final;
            }
            // Once any chunk carries tool calls, the reason stays ToolCalls for the rest of the
            // stream.
            if (chunk.Output?.Choices?[0].Delta?.ToolCalls?.Count > 0) {
                _reason = CreateChatCompletionStreamResponseChoicesInner.FinishReasonEnum.ToolCalls; // report tool calls if we find any in streamed responses
            }
            final = chunk!.Output!;
        }
        // A chunk whose Choices list is empty is still yielded, but without a finish reason.
        if (final is not null) {
            if (final.Choices?.Count > 0)
                final.Choices![0].FinishReason = _reason; // tell the client we are done
            yield return final;
            yield break;
        }
        // Reached only when no output chunk arrived. The id from the start of this method is used
        // only here.
        final = new CreateChatCompletionStreamResponse() {
            Id = $"chatcmpl-{id}",
            Object = CreateChatCompletionStreamResponse.ObjectEnum.ChatCompletionChunkEnum,
            Created = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            Model = _model,
            SystemFingerprint = string.Empty,
            Choices = new List<CreateChatCompletionStreamResponseChoicesInner>(1) {
                                new CreateChatCompletionStreamResponseChoicesInner() {
                                    FinishReason = _reason, //represents end of the stream
                                    Index = 0,
                                    Delta = new ChatCompletionStreamResponseDelta() {
                                        Content = string.Empty,
                                        ToolCalls = new List<ChatCompletionMessageToolCallChunk>(),
                                        Role = ChatCompletionStreamResponseDelta.RoleEnum.Assistant
                                    }
                                }
                            }
        };
        yield return final;
    }
}
