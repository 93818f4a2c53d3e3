/*
 * Buffers streamed model results between a producer and a consumer: Write queues each result into
 * an unbounded in-memory channel, and ReadAllAsync yields them in arrival order until cancelled.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;
using Torritix.MMF.BraveLix.Server.Models;
namespace Torritix.MMF.BraveLix.Server.Streamers;
public class ChannelTaskConnectorLlamaStack : ITaskConnector<ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>>

{
    /// <summary>
    /// Unbounded, so writes never wait on a slow reader and the queue can grow without limit.
    /// </summary>
    private readonly Channel<ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>> _channel =
        Channel.CreateUnbounded<ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>>();

    public void Write(ModelStreamResult<LlamastackInferenceChatCompletionPost200Response> data)
    {
        // The boolean result is ignored. Nothing in this class completes the writer, so the reader
        // loop ends only through cancellation.
        _channel.Writer.TryWrite(data);
    }

    public async IAsyncEnumerable<ModelStreamResult<LlamastackInferenceChatCompletionPost200Response>> ReadAllAsync(
        [EnumeratorCancellation] CancellationToken ct)
    {
        await foreach (var message in _channel.Reader.ReadAllAsync(ct))
        {
            // Stops before yielding items already buffered once cancellation is requested, rather
            // than draining them.
            ct.ThrowIfCancellationRequested();
            yield return message;
        }
    }

}
