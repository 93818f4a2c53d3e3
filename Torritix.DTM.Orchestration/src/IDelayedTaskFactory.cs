using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// Runs work after a random delay between two bounds (see DelayedTaskFactory).
/// </summary>
public interface IDelayedTaskFactory
{
    Task<T> RunWithRandomDelay<T>(string name, Func<Task<T>> func, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct);
    Task RunWithRandomDelay(string name, Action action, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct);
    Task RunWithRandomDelayAsync(string name, Func<Task> func, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct);
}
