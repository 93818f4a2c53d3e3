/*
 * Exposes the static random-delay helpers through an instance that implements IDelayedTaskFactory,
 * so callers can depend on the interface. Each method passes its arguments unchanged to the
 * matching DelayedTask method and awaits it, so the delay, the range check and cancellation behave
 * the same.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Orchestration;

public class DelayedTaskFactory : IDelayedTaskFactory
{
    public async Task<T> RunWithRandomDelay<T>(string name, Func<Task<T>> func, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct)
    {
        return await DelayedTask.RunWithRandomDelay(name, func, minDelay, maxDelay, log, ct).ConfigureAwait(false);
    }

    public async Task RunWithRandomDelay(string name, Action action, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct)
    {
        await DelayedTask.RunWithRandomDelay(name, action, minDelay, maxDelay, log, ct).ConfigureAwait(false);
    }

    public async Task RunWithRandomDelayAsync(string name, Func<Task> func, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct)
    {
        await DelayedTask.RunWithRandomDelayAsync(name, func, minDelay, maxDelay, log, ct).ConfigureAwait(false);
    }
}
