/*
 * Builds chat streamers for two wire formats, OpenAI-style and Llama Stack, each wrapping the
 * given model caller together with this factory's logger and a fresh connector. The logger is the
 * only shared state: it is injected once and must be non-null. Each create call rejects a null
 * caller before construction and then returns a new streamer.
 */
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.Models;
using Microsoft.Extensions.Logging;

namespace Torritix.MMF.BraveLix.Server.Factories
{
    public class ChatStreamerFactory : IChatStreamerFactory
    {
        private readonly ILogger<ChatStreamerFactory> _log;
        public ChatStreamerFactory(ILogger<ChatStreamerFactory> log)
        {
            // A missing logger fails at construction, so every streamer created later is
            // guaranteed a logger.
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        /// <summary>
        /// Throws for a null caller so that a misconfiguration fails here rather than at the first
        /// streamed request.
        /// </summary>
        public IChatStreamers<CreateChatCompletionStreamResponse, CreateChatCompletionRequest> CreateOpenAIChatStreamer(IModelCaller<CreateChatCompletionRequest, CreateChatCompletionStreamResponse> modelCaller)
        {
            if (modelCaller == null)
            {
                throw new ArgumentNullException(nameof(modelCaller));
            }

            // Every streamer gets its own new connector instance.
            return new global::Torritix.MMF.BraveLix.Server.Streamers.OpenAIChatStream(modelCaller, _log, new global::Torritix.MMF.BraveLix.Server.Streamers.ChannelTaskConnector());
        }

        /// <summary>
        /// Unlike the OpenAI method, the caller here returns the full completion response type,
        /// while the streamer is typed on stream chunks.
        /// </summary>
        public IChatStreamers<ChatCompletionResponseStreamChunkLlamaStack, ChatCompletionRequest> CreateLlamaStackChatStreamer(IModelCaller<ChatCompletionRequest, LlamastackInferenceChatCompletionPost200Response> modelCaller)
        {
            if (modelCaller == null)
            {
                throw new ArgumentNullException(nameof(modelCaller));
            }

            // Uses the Llama Stack connector type and, as in the OpenAI method, a new instance for
            // each streamer.
            return new global::Torritix.MMF.BraveLix.Server.Streamers.LlamaStackChatStream(modelCaller, _log, new global::Torritix.MMF.BraveLix.Server.Streamers.ChannelTaskConnectorLlamaStack());
        }
    }
}
