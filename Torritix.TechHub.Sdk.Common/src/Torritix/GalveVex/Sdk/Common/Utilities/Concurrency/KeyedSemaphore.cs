/*
 * Gives out one-at-a-time locks per key: each key maps to a lazily created SemaphoreSlim with a
 * count of one, added on first use or up front from a key array. A caller gets an IDisposable
 * wrapping that semaphore's Release, so different keys never block each other while callers on the
 * same key take turns. TryAcquire returns at once, and Acquire and AcquireAsync wait up to a
 * timeout, which is infinite by default, then throw DtpException.
 */
using System.Collections.Concurrent;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Concurrency;

public class KeyedSemaphore<TKey> : IDisposable
{
    /// <summary>
    /// Values are Lazy because GetOrAdd may run its factory more than once under contention but
    /// keeps only one result, so only the stored entry's semaphore is ever created.
    /// </summary>
    private ConcurrentDictionary<TKey, Lazy<SemaphoreSlim>>? _accessors;
    private bool _disposed;

    public KeyedSemaphore(TKey[] source)
        :this()
    {
        if (source != null && source.Any())
        {
            foreach (var key in source)
            {
                _accessors.TryAdd(key, new Lazy<SemaphoreSlim>(()=> 
                {
                    return new SemaphoreSlim(1,1);
                }));
            }
        }
    }

    public KeyedSemaphore()
    {
        _accessors = new ConcurrentDictionary<TKey, Lazy<SemaphoreSlim>>();
    }

    public bool TryAcquire(TKey key, out IDisposable? lockContext)
    {
        var sem = _accessors!.GetOrAdd(key, _=> new Lazy<SemaphoreSlim>(()=> 
        {
            return new SemaphoreSlim(1,1);
        }));

        // A zero timeout makes Wait test the count and return at once, and lockContext is null
        // when it fails.
        var acquiredLock = sem.Value.Wait(TimeSpan.Zero);
        lockContext = acquiredLock ? new Disposable(()=> sem.Value.Release()) : null;

        return acquiredLock;
    }

    public async Task<IDisposable> AcquireAsync(TKey key, CancellationToken cancellationToken)
    {
        return await AcquireAsync(key, Timeout.InfiniteTimeSpan, cancellationToken).ConfigureAwait(false);
    }

    public IDisposable Acquire(TKey key, CancellationToken cancellationToken)
    {
        return Acquire(key, Timeout.InfiniteTimeSpan, cancellationToken);
    }

    public async Task<IDisposable> AcquireAsync(TKey key, TimeSpan acquireTimeout, CancellationToken cancellationToken)
    {
        var sem = _accessors!.GetOrAdd(key, _ => new Lazy<SemaphoreSlim>(() =>
        {
            return new SemaphoreSlim(1, 1);
        }));

        // A cancelled token makes WaitAsync throw OperationCanceledException instead of returning
        // false, so only a timeout reaches the exception below.
        var lockAcquired = await sem.Value.WaitAsync(acquireTimeout, cancellationToken).ConfigureAwait(false);

        if (!lockAcquired)
        {
            throw new DtpException($"The lock for {key} could not be acquired within the specified time limit ({acquireTimeout})");
        }

        return new Disposable(() => sem.Value.Release());
    }


    public IDisposable Acquire(TKey key, TimeSpan acquireTimeout, CancellationToken cancellationToken)
    {
        var sem = _accessors!.GetOrAdd(key, _ => new Lazy<SemaphoreSlim>(() =>
        {
            return new SemaphoreSlim(1, 1);
        }));

        var lockAcquired = sem.Value.Wait(acquireTimeout, cancellationToken);

        if (!lockAcquired)
        {
            throw new DtpException($"The lock for {key} could not be acquired within the specified time limit ({acquireTimeout})");
        }

        return new Disposable(() => sem.Value.Release());
    }

    ~KeyedSemaphore()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // The finalizer path skips this, since the semaphores are managed objects that may already
        // have been finalized.
        if (disposing)
        {
            // Reading item.Value also creates the semaphore of a pre-registered key that was never
            // used, just before disposing it.
            foreach (var item in _accessors.Values)
            {
                item.Value.Dispose();
            }

            _accessors.Clear();
            _accessors = null;
        }

        _disposed = true;
    }
}
