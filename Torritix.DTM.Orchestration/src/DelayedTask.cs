/*
 * Waits a random time between a minimum and a maximum, then runs an async function, an async
 * function with a result, or a plain action. Each public method first calls the shared delay
 * helper, so the work starts only after the wait. Cancellation before or during the wait throws
 * and skips the work.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Orchestration;

internal static class DelayedTask
{
    private static readonly Random _random = new Random();

    private static async Task DelayAsync(string name, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        if (minDelay > maxDelay)
        {
            throw new ArgumentException($"{nameof(minDelay)} ({minDelay}) should be less than or equal to {nameof(maxDelay)} ({maxDelay})");
        }

        // Picks a uniform point in the range: with min 2s, max 10s and NextDouble 0.25, the delay
        // is 2s + 0.25 × 8s = 4s, and equal bounds give exactly that bound.
        var delay = minDelay + (_random.NextDouble() * (maxDelay - minDelay));

        log?.Info($"Delaying task \"{name}\" for {delay}");
        await Task.Delay(delay, ct).ConfigureAwait(false);
        log?.Info($"Executing task \"{name}\"");
    }

    public static async Task RunWithRandomDelayAsync(string name, Func<Task> func, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct)
    {
        await DelayAsync(name, minDelay, maxDelay, log, ct);
        await func().ConfigureAwait(false);
    }

    public static async Task<T> RunWithRandomDelay<T>(string name, Func<Task<T>> func, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct)
    {
        await DelayAsync(name, minDelay, maxDelay, log, ct);
        return await func().ConfigureAwait(false);
    }

    public static async Task RunWithRandomDelay(string name, Action action, TimeSpan minDelay, TimeSpan maxDelay, IDtpLog log, CancellationToken ct)
    {
        await DelayAsync(name, minDelay, maxDelay, log, ct);
        action();
    }
}
