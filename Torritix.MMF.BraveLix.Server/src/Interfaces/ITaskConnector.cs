namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Hands the results that a model writes on one task to the reader on another.
/// </summary>
public interface ITaskConnector<T>
{
    void Write(T data);

    IAsyncEnumerable<T> ReadAllAsync(CancellationToken ct);
}
