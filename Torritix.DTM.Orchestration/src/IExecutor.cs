namespace Torritix.DTM.Orchestration;

/// <summary>
/// What the orchestrator's executors share: their availability and their start and stop.
/// </summary>
public interface IExecutor
{
    public enum ExecutorStatus
    {
        Unknown,
        Available,
        Unavailable,
    }

    Task<ExecutorStatus> GetStatusAsync();
    Task InitializeAsync(CancellationToken ct);
    Task InitializeAsync(TimeSpan timeout, CancellationToken ct);
    Task<bool> UninitializeAsync(CancellationToken ct);
    Task<bool> UninitializeAsync(TimeSpan timeout, CancellationToken ct);
}
