using DotNext.Threading;
using Timeout = System.Threading.Timeout;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Collections.Concurrent;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common;

/// <summary>
/// Provides a mechanism for synchronizing access to resources based on keys with read, write, and upgradeable locks. 
/// This class is thread-safe and ensures that multiple threads can safely acquire reader, writer, or upgradeable locks for specific keys.
/// </summary>
/// <typeparam name="TKey">The type of the key to synchronize access for.</typeparam>
public class KeyedReaderWriterLock<TKey> : IDisposable
    where TKey : notnull
{
    private IDtpLog _log;

    /// <summary>
    /// Constructs a new instance of the <see cref="KeyedReaderWriterLock{TKey}"/> class with a predefined node id set.
    /// The creation is constrained for a definite set of accepted nodes. Any attempt to request a non-existent node 
    /// will result in an exception. This constructor is useful if you want to have an enumerable list of all nodes 
    /// that is immediately available to you.
    /// </summary>
    /// <param name="source">The set of predefined nodes.</param>
    /// <param name="log">Logging</param>
    public KeyedReaderWriterLock(TKey[]? source, IDtpLog log)
        : this(log)
    {
        // A null or empty source leaves the map empty. Keys not listed here are still added on
        // first acquire by GetOrAdd. Duplicate keys are ignored by TryAdd.
        if (source?.Any() == true)
            foreach (TKey node in source)
                this._accessors.TryAdd(node, new Lazy<AsyncReaderWriterLock>(() => new AsyncReaderWriterLock()));
    }

    /// <summary>
    /// Contains all nodes and the according <see cref="AsyncReaderWriterLock"/>s to 
    /// arbitrate access to that node.
    /// </summary>
    private ConcurrentDictionary<TKey, Lazy<AsyncReaderWriterLock>> _accessors = new();

    public KeyedReaderWriterLock(IDtpLog log)
    {
        this._log = log;
    }

    /// <summary>
    /// Acquires a reader lock for the specified key.
    /// </summary>
    /// <param name="key">The key to lock.</param>
    /// <param name="ct">The cancellation token to observe.</param>
    /// <returns>An <see cref="IReaderWriterDisposable"/> that can be used to release the lock.</returns>
    public async ValueTask<IReaderWriterDisposable> AcquireReaderAsync(TKey key, CancellationToken ct)
    {
        // Plain read lock; release happens when the returned handle is disposed.
        return await this.AcquireAsync(key,
            LockType.Read,
            rw => rw.TryEnterReadLockAsync(Timeout.InfiniteTimeSpan, ct),
            rw => rw.Release());
    }

    /// <summary>
    /// Acquires an upgradeable reader lock for the specified key. 
    /// </summary>
    /// <remarks>
    /// You can use the returned object to upgrade the lock to a writer 
    /// in order not to release one and immediately acquire the other.
    /// </remarks>
    /// <param name="key">The key to lock.</param>
    /// <param name="ct">The cancellation token to observe.</param>
    /// <returns>An <see cref="IReaderWriterDisposable"/> that can be used to release the lock.</returns>
    public async ValueTask<IReaderWriterDisposable> AcquireUpgradeableReaderAsync(TKey key, CancellationToken ct)
    {
        // Enters the same read lock as a plain reader. Only the Upgradeable tag on the handle lets
        // it be upgraded later.
        return await this.AcquireAsync(key,
            LockType.Upgradeable,
            rw => rw.TryEnterReadLockAsync(Timeout.InfiniteTimeSpan, ct),
            rw => rw.Release());
    }

    /// <summary>
    /// Acquires a writer lock for the specified key.
    /// </summary>
    /// <param name="key">The key to lock.</param>
    /// <param name="ct">The cancellation token to observe.</param>
    /// <returns>An <see cref="IReaderWriterDisposable"/> that can be used to release the lock.</returns>
    public async ValueTask<IReaderWriterDisposable> AcquireWriterAsync(TKey key, CancellationToken ct)
    {
        return await this.AcquireAsync(key,
            LockType.Write,
            rw => rw.TryEnterWriteLockAsync(Timeout.InfiniteTimeSpan, ct),
            rw => rw.Release());
    }
    private async ValueTask<IReaderWriterDisposable> AcquireAsync(TKey key, LockType lockType, Func<AsyncReaderWriterLock, ValueTask<bool>> enterPredicate, Action<AsyncReaderWriterLock> exit)
    {
        // When two threads race, each may build a Lazy but only one is stored. The lock itself is
        // created only when Value is read, so every caller gets the same instance.
        Lazy<AsyncReaderWriterLock> rw = this._accessors.GetOrAdd(key, new Lazy<AsyncReaderWriterLock>(() => new AsyncReaderWriterLock()));
        if (!await enterPredicate(rw.Value))
            throw new TimeoutException("Failed to acquire the lock in the specified amount of time");

        // The same Release call exits read, upgraded and write locks, so one exit delegate serves
        // all three kinds.
        return new ReaderWriterDisposable(key, lockType, () => exit(rw.Value), this, this._log);
    }

    /// <summary>
    /// Resolves the lock by key again rather than holding it on the handle; GetOrAdd returns the
    /// stored entry for a key already in use.
    /// </summary>
    internal async Task<bool> UpgradeReaderAsync(TKey key, TimeSpan timeout, CancellationToken ct)
    {
        Lazy<AsyncReaderWriterLock> rw = this._accessors.GetOrAdd(key, new Lazy<AsyncReaderWriterLock>(() => new AsyncReaderWriterLock()));

        try
        {
            return await rw.Value.TryUpgradeToWriteLockAsync(timeout, ct);
        }
        catch (Exception)
        {
            // Any failure, including cancellation, becomes false, so UpgradeAsync reports it as
            // InvalidOperationException rather than OperationCanceledException.
            return false;
        }
    }

    /// <summary>
    /// Upgradeable is tracked here only; the underlying lock does not distinguish it from Read.
    /// </summary>
    private enum LockType { Read = 1, Upgradeable = 2, Write = 3 };

    /// <summary>
    /// A disposable object running some code. Implements an upgrade from reader to writer, given that the lock that was entered was upgradeable.
    /// </summary>
    private class ReaderWriterDisposable : IReaderWriterDisposable
    {
        private readonly IDtpLog _log;
        private Action _onDisposal;

        private TKey _key;
        private LockType _type;
        private KeyedReaderWriterLock<TKey> _parent;

        internal ReaderWriterDisposable(TKey key, LockType type, Action onDisposal, KeyedReaderWriterLock<TKey> l, IDtpLog log)
        {
            this._key = key;
            this._type = type;
            this._onDisposal = onDisposal;
            this._parent = l;
            this._log = log;
        }

        /// <summary>
        /// Upgrades the current lock to a writer lock.
        /// </summary>
        /// <param name="ct">A token to cancel the operation</param>
        /// <exception cref="ObjectDisposedException">If this object has already been disposed</exception>
        /// <exception cref="InvalidOperationException">If the underlying lock is not upgradeable or the upgrade was unsuccessful.</exception>
        public async ValueTask UpgradeAsync(CancellationToken ct)
        {
            await this.UpgradeAsync(Timeout.InfiniteTimeSpan, ct);
        }

        /// <summary>
        /// Upgrades the current lock to a writer lock.
        /// </summary>
        /// <param name="ct">A token to cancel the operation</param>
        /// <param name="timeout">The timeout to try before giving up.</param>
        /// <exception cref="ObjectDisposedException">If this object has already been disposed</exception>
        /// <exception cref="InvalidOperationException">If the underlying lock is not upgradeable or the upgrade was unsuccessful.</exception>
        public async ValueTask UpgradeAsync(TimeSpan timeout, CancellationToken ct)
        {
            // The disposal check comes first, so a released handle reports ObjectDisposedException
            // even when it is not upgradeable.
            if (this._disposedValue)
                throw new ObjectDisposedException("Cannot upgrade a released lock");
            if (this._type != LockType.Upgradeable)
                throw new InvalidOperationException($"Cannot upgrade a lock of type {this._type}");

            if (!await this._parent.UpgradeReaderAsync(this._key, timeout, ct))
                throw new InvalidOperationException("Failed to upgrade the lock");
        }

        public bool IsUpgradeable()
        {
            if (this._disposedValue) throw new ObjectDisposedException("The lock has already been released");

            return this._type == LockType.Upgradeable;
        }

        private bool _disposedValue;
        /// <summary>
        /// The release runs at most once through Dispose; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) 
        {
            if (!this._disposedValue)
            {
                if (disposing)
                {
                    InvokeAction();
                }

                this._disposedValue = true;
            }
        }

        /// <summary>
        /// Exceptions from the release are logged and swallowed, so neither Dispose nor the
        /// finalizer throws.
        /// </summary>
        private void InvokeAction()
        {
            try
            {
                this._onDisposal();
            }
            catch (Exception ex)
            {
                this._log.Error(ex, "Failed to call on disposal");
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the release only when Dispose was never called, because Dispose suppresses
        /// finalization.
        /// </summary>
        ~ReaderWriterDisposable()
        {
            InvokeAction();
        }
    }

    private bool _disposedValue;
    /// <summary>
    /// Reading Value creates locks for keys that were never acquired, only to dispose them.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this._disposedValue)
        {
            if (disposing)
            {
                foreach (Lazy<AsyncReaderWriterLock> disposable in this._accessors.Values)
                {
                    disposable.Value.Dispose();
                }

                this._accessors.Clear();
                this._accessors = null;
            }

            this._disposedValue = true;
        }
    }

    /// <summary>
    /// The finalizer passes false, so the finalizer thread touches none of the locks.
    /// </summary>
    ~KeyedReaderWriterLock()
    {
        this.Dispose(disposing: false);
    }

    public void Dispose()
    {
        this.Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
