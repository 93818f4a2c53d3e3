using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;
using Torritix.MMF.BraveLix.Server.Models;

namespace Torritix.MMF.BraveLix.Server.Streamers;

/// <summary>
/// Carries the streamed OpenAI chat chunks from the model's task to the reader, as
/// ChannelTaskConnectorLlamaStack does for the Llama Stack route.
/// </summary>
public class ChannelTaskConnector : ITaskConnector<ModelStreamResult<CreateChatCompletionStreamResponse>>
{
    private readonly Channel<ModelStreamResult<CreateChatCompletionStreamResponse>> _channel =
        Channel.CreateUnbounded<ModelStreamResult<CreateChatCompletionStreamResponse>>();

    public void Write(ModelStreamResult<CreateChatCompletionStreamResponse> data)
    {
        _channel.Writer.TryWrite(data);
    }

    public async IAsyncEnumerable<ModelStreamResult<CreateChatCompletionStreamResponse>> ReadAllAsync(
        [EnumeratorCancellation] CancellationToken ct)
    {
        await foreach (var message in _channel.Reader.ReadAllAsync(ct))
        {
            ct.ThrowIfCancellationRequested();
            yield return message;
        }
    }
}
