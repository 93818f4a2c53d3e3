namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// A stream of read results that its reader disposes when done (<c>await using</c>).
/// </summary>
internal sealed class AsyncResultStream<T>(IAsyncEnumerable<T> results) : IAsyncEnumerable<T>, IAsyncDisposable
{
    public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default) =>
        results.GetAsyncEnumerator(cancellationToken);

    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}
