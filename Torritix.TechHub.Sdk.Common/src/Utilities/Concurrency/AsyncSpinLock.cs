using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Concurrency;

/// <summary>
/// The AsyncSpinLock class provides an asynchronous mechanism that allows only one execution thread to enter a critical
/// section at any given time. It operates by wrapping a SemaphoreSlim, which helps in managing access to a shared resource
/// by limiting the number of threads that can access that resource concurrently.
/// </summary>
/// <remarks>
/// <para>
/// This implementation utilizes a spin lock approach, meaning that threads will repeatedly check
/// if they can acquire the lock rather than blocking and waiting. This is beneficial in scenarios
/// where the lock is expected to be held for a very short time.
/// </para>
/// <para>
/// An optional logging mechanism can be provided to log information about the locking operations,
/// which can assist in debugging or monitoring lock contention.
/// </para>
/// </remarks>
/// <seealso cref="System.Threading.SemaphoreSlim"/>
/// <seealso cref="Common.Utilities.Logging.IDtpLog"/>
public class AsyncSpinLock
{
    private readonly IDtpLog? _log;
    /// <summary>
    /// A single-count semaphore, created on first use, so at most one holder at a time.
    /// </summary>
    private readonly Lazy<SemaphoreSlim> _sem = new(() => new (1,1));

    public AsyncSpinLock()
    {
        
    }
    public AsyncSpinLock(IDtpLog? log)
    {
        _log = log;
    }
    
    public async Task<IDisposable> SpinAsync(TimeSpan timeout, TimeSpan rate, TimeSpan minFrequency, CancellationToken ct)
    {
        // The spinning runs on a pool thread, so the awaiting caller isn't blocked, though a pool
        // thread is.
        return await Task.Run(()=> Spin(timeout, rate, minFrequency, ct))
            .ConfigureAwait(false);
    }
    
    /// <summary>
    /// Each attempt waits up to rate on the semaphore, and SpinUntil bounds the total by timeout;
    /// for example, a 2 s timeout at a 50 ms rate allows about 40 attempts.
    /// </summary>
    public IDisposable Spin(TimeSpan timeout, TimeSpan rate, TimeSpan minFrequency, CancellationToken ct)
    {
        int spinCount = 0;
        var lastLog = DateTimeOffset.UtcNow;

        var result = SpinWait.SpinUntil(() =>
        {
            // Cancellation is thrown, not turned into a timeout.
            ct.ThrowIfCancellationRequested();
            spinCount += 1;
            // Trace logging happens every 200 attempts, or whenever more than minFrequency has
            // passed since the last log.
            if(spinCount % 200 ==0 || DateTimeOffset.UtcNow - lastLog > minFrequency)
            {
                lastLog = DateTimeOffset.UtcNow;
                _log?.Trace($"Spun {spinCount - 1} times");
            }
            // The attempt count includes the successful one, which is why the logs subtract 1.
            return _sem.Value.Wait(rate, ct);
        }, timeout);
        // The summary line is written only when at least one attempt failed.
        if (spinCount > 1)
        {
            _log?.Trace($"Spun a total of {spinCount - 1} times");
        }
        if (!result)
        {
            // Thrown only when the timeout passes without the semaphore being acquired.
            throw new AsyncSpinLockTimeoutException($"Cannot acquire synchronization object within {timeout}.");
        }

        // Disposing releases the semaphore; releasing twice would raise the count above its
        // maximum of 1 and throw SemaphoreFullException.
        return new Disposable(() => _sem.Value.Release(), _log);
    }

    /// <summary>
    /// Acquires an asynchronous spin lock that can be used to synchronize access to resources, allowing a specified
    /// timeout period for acquiring the lock.
    /// </summary>
    /// <param name="timeout">The maximum amount of time to wait for the lock to be acquired. If the lock cannot be acquired
    /// within this duration, an exception will be thrown.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation if needed.</param>
    /// <returns>
    /// A task that represents the asynchronous operation, containing an <see cref="IDisposable"/>
    /// that can be used to release the lock when done.
    /// </returns>
    public async Task<IDisposable> SpinAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        // The defaults are 50 ms per attempt and a trace entry at least every 5 s.
        return await SpinAsync(timeout, TimeSpan.FromMilliseconds(50), TimeSpan.FromSeconds(5), cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously attempts to acquire the lock within a specified timeout.
    /// </summary>
    /// <param name="timeout">The maximum amount of time to wait for the lock to be acquired.</param>
    /// <param name="rate">The interval rate at which the lock will be checked for availability.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>
    /// A task that represents the asynchronous operation. The task result contains an <see cref="IDisposable"/> that
    /// can be used to release the lock when no longer needed.
    /// </returns>
    public async Task<IDisposable> SpinAsync(TimeSpan timeout, TimeSpan rate, CancellationToken cancellationToken)
    {
        return await SpinAsync(timeout, rate, TimeSpan.FromSeconds(5), cancellationToken)
            .ConfigureAwait(false);
    }
    
    /// <summary>
    /// Attempts to acquire a synchronization lock within a specified timeout,
    /// allowing for cancellation of the operation. The lock will be released
    /// automatically when the returned IDisposable object is disposed. If the
    /// lock cannot be acquired within the specified timeout, an exception will
    /// be thrown.
    /// </summary>
    /// <param name="timeout">The maximum amount of time to wait for the lock to be acquired.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the lock.
    /// If cancellation is requested, an exception will be thrown.</param>
    /// <returns>An IDisposable instance that can be used to release the lock upon completion.</returns>
    public IDisposable Spin(TimeSpan timeout, CancellationToken cancellationToken)
    {
        return Spin(timeout, TimeSpan.FromMilliseconds(50), TimeSpan.FromSeconds(5), cancellationToken);
    }

    /// <summary>
    /// Attempts to acquire the lock within a specified timeout.
    /// Throws an exception if the lock cannot be acquired within the given timeout period or if the operation is cancelled.
    /// </summary>
    /// <param name="timeout">The maximum amount of time to wait for the lock to be acquired.</param>
    /// <param name="rate">The interval rate at which the lock will be checked for availability.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation while waiting for the lock.</param>
    /// <returns>
    /// An IDisposable object that represents the acquired lock, which should be disposed of when the lock is no longer needed to release the lock resource.
    /// </returns>
    public IDisposable Spin(TimeSpan timeout, TimeSpan rate, CancellationToken cancellationToken)
    {
        return Spin(timeout, rate, TimeSpan.FromSeconds(5), cancellationToken);
    }
}
