/*
 * Turns SemaphoreSlim waits into a Disposable whose disposal calls Release, so callers can hold
 * the semaphore in a using block. The overloads without a timeout pass an infinite timeout to the
 * timed versions, which are the only ones that wait.
 */
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class SemaphoreSlimExtensions
{
    public static async Task<Disposable> DisposableWaitAsync(this SemaphoreSlim sem, CancellationToken ct)
    {
        return await sem.DisposableWaitAsync(Timeout.InfiniteTimeSpan, ct).ConfigureAwait(false);
    }

    public static async Task<Disposable> DisposableWaitAsync(this SemaphoreSlim sem, TimeSpan timeout,
        CancellationToken ct)
    {
        // A false result means the timeout elapsed, and no release object is created for a wait
        // that failed.
        if (!await sem.WaitAsync(timeout, ct).ConfigureAwait(false))
        {
            throw new DtpException($"Failed to acquire the lock within the specified time limit ({timeout})");
        }

        return new Disposable(() => sem.Release());
    }

    public static Disposable DisposableWait(this SemaphoreSlim sem) => sem.DisposableWait(CancellationToken.None);

    public static Disposable DisposableWait(this SemaphoreSlim sem, CancellationToken ct)
    {
        return sem.DisposableWait(Timeout.InfiniteTimeSpan, ct);
    }

    public static Disposable DisposableWait(this SemaphoreSlim sem, TimeSpan timeout,
        CancellationToken ct)
    {
        // Cancellation surfaces from Wait as OperationCanceledException, while a timeout becomes a
        // DtpException.
        if (!sem.Wait(timeout, ct))
        {
            throw new DtpException($"Failed to acquire the lock within the specified time limit ({timeout}");
        }

        return new Disposable(() => sem.Release());
    }
}
