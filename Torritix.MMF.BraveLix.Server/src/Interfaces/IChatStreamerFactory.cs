using Torritix.MMF.BraveLix.Server.Models;

namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Creates the chat streamers of the OpenAI and Llama Stack chat routes.
/// </summary>
public interface IChatStreamerFactory
{
    IChatStreamers<CreateChatCompletionStreamResponse, CreateChatCompletionRequest> CreateOpenAIChatStreamer(IModelCaller<CreateChatCompletionRequest, CreateChatCompletionStreamResponse> modelCaller);

    IChatStreamers<ChatCompletionResponseStreamChunkLlamaStack, ChatCompletionRequest> CreateLlamaStackChatStreamer(IModelCaller<ChatCompletionRequest, LlamastackInferenceChatCompletionPost200Response> modelCaller);
}
