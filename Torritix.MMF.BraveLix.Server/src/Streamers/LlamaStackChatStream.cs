/*
 * Turns a chat completion request into an asynchronous stream of chunks. The public method checks
 * the request and then starts a background task. That task calls the model caller in streaming
 * mode and passes each result to the connector's Write method. The caller's side reads the same
 * connector through ProcessChannelAsync, so the connector is the only link between producer and
 * consumer, carrying text fragments, a completion marker or an error. Reading turns fragments into
 * progress chunks, and a run that is neither cancelled nor failed ends with one complete chunk
 * carrying the end-of-message stop reason.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;
using Torritix.MMF.BraveLix.Server.Models;
using Microsoft.Extensions.Logging;

namespace Torritix.MMF.BraveLix.Server.Streamers
{
    public class LlamaStackChatStream(
        IModelCaller<ChatCompletionRequest, LlamastackInferenceChatCompletionPost200Response> textToText,
        ILogger log,
        ITaskConnector<ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>> connector)
        : IChatStreamers<ChatCompletionResponseStreamChunkLlamaStack, ChatCompletionRequest>
    {
        private readonly IModelCaller<ChatCompletionRequest, LlamastackInferenceChatCompletionPost200Response> _textToText = textToText;
        private readonly ILogger _log = log;
        private readonly ITaskConnector<ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>> _connector = connector;
        private string _model = string.Empty;

        /// <summary>
        /// Because this is an async iterator, the checks below run only when enumeration starts,
        /// not when the method is called, so their exceptions surface from the first MoveNextAsync.
        /// </summary>
        public async IAsyncEnumerable<ChatCompletionResponseStreamChunkLlamaStack> StreamChatCompletionAsync(ChatCompletionRequest request, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            if (request is null)
            {
                _log.LogError("Received a null request in StreamChatCompletion.");
                throw new ArgumentNullException(nameof(request));
            }

            // The lifted comparison is false when Messages is null, so only a present but empty
            // list is rejected here.
            if (request?.Messages?.Count <= 0)
            {
                _log.LogError("Request was sent with empty message array");
                throw new ArgumentException("Request was sent with empty message array", nameof(request.Messages));
            }

            _model = request?.ModelId ?? string.Empty;

            // The task returned by StartNew is discarded, so the producer's failures reach the
            // reader only as the error result written in the catch below.
            _ = Task.Factory.StartNew(async () =>
            {
                try
                {
                    await _textToText.StreamAsync(request, _connector.Write, request.ModelId, cancellationToken: cancellationToken);
                }
                catch (Exception ex)
                {
                    // Wrapping the exception lets ProcessChannelAsync rethrow it on the caller's
                    // side of the stream.
                    _connector.Write(new ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>(ex));
                }
            }, cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);

            await foreach (var value in ProcessChannelAsync(cancellationToken))
            {
                yield return value;
            }
        }

        private async IAsyncEnumerable<ChatCompletionResponseStreamChunkLlamaStack> ProcessChannelAsync([EnumeratorCancellation] CancellationToken cancellationToken)
        {
            ChatCompletionResponseStreamChunkLlamaStack? chunk = null;

            await foreach (var result in _connector.ReadAllAsync(cancellationToken))
            {
                // Cancellation ends the stream at once, without the held fragment or the final
                // complete chunk.
                if (cancellationToken.IsCancellationRequested)
                {
                    yield break;
                }

                // Each fragment is held back until the next item arrives, so the last text
                // fragment is still unsent when completion is seen and can carry the complete
                // event type and end-of-message stop reason; it is sent once, as the final chunk
                // below. The fragments before it go out as progress events.
                if (chunk != null && !result.Completed)
                {
                    yield return chunk;
                }

                // Unless the error result is also marked completed, the held fragment has already
                // been sent above before the error is thrown.
                if (result.Error != null)
                {
                    _log.LogWarning(result.Error, "Error streaming model response");
                    throw result.Error;
                }

                if (result.Completed)
                {
                    break;
                }

                // For fragments "A", "B" and "C" followed by completion, "A" goes out when "B"
                // arrives and "B" goes out when "C" arrives. "C" becomes the final complete event
                // after the loop. A null output or content becomes empty text.
                chunk = new ChatCompletionResponseStreamChunkLlamaStack()
                {
                    Event = new ChatCompletionResponseEvent()
                    {
                        EventType = ChatCompletionResponseEventType.Progress,
                        Delta = new ChatCompletionResponseEventDelta()
                        {
                            Type = "text",
                            Text = result.Output?.CompletionMessage?.Content ?? string.Empty
                        }
                    }
                };

            }

            // The chunk is still null here only when no fragment arrived before completion or the
            // end of the connector, so the caller still gets one complete chunk with empty text.
            chunk ??= new ChatCompletionResponseStreamChunkLlamaStack()
            {
                Event = new ChatCompletionResponseEvent()
                {
                    EventType = ChatCompletionResponseEventType.Complete,
                    Delta = new ChatCompletionResponseEventDelta()
                    {
                        Type = "text",
                        Text = string.Empty
                    },
                    StopReason = StopReason.EndOfMessage
                }
            };

            // This overwrites the held fragment's progress type and stop reason but keeps its
            // text.
            if (chunk.Event != null)
            {
                chunk.Event.EventType = ChatCompletionResponseEventType.Complete;
                chunk.Event.StopReason = StopReason.EndOfMessage; // use eom as there's the potential for multi-turn chat
            }

            // Send final message to terminate the stream
            yield return chunk;
        }
    }
}
