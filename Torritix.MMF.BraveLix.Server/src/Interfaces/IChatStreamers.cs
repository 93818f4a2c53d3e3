namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Streams the chunks of a chat completion for a request.
/// </summary>
public interface IChatStreamers<TChunk, TRequest>
{
    IAsyncEnumerable<TChunk> StreamChatCompletionAsync(TRequest request, CancellationToken cancellationToken);
}
