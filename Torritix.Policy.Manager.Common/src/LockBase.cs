using Torritix.Client.Framework.Common;
using Microsoft;
using System;
using System.Threading;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Exposes lock state as two manual-reset events that are kept opposite: Locked is set and
    /// UnLocked is reset while the lock is held.
    /// </summary>
    public abstract class LockBase : ILockBase, IDisposableObservable, IDisposable
    {
        protected readonly ILog _Log;
        public LockBase(ILog log)
        {
            _Log = log;
            Locked = new ManualResetEventSlim(false);
            UnLocked = new ManualResetEventSlim(true);

            // Both events start in the unlocked state.
            Locked.Reset();
            UnLocked.Set();
        }

        public ManualResetEventSlim Locked { get; private set; }

        public ManualResetEventSlim UnLocked { get; private set; }

        /// <summary>
        /// Retrieves if the underlying lock is locked or not. Requires that 
        /// the resource has not been disposed.
        /// </summary>
        /// <returns>a boolean where true the underlying lock is locked and false if it isn't.</returns>
        public bool IsLocked()
        {
            if (IsDisposed) { throw new ObjectDisposedException(nameof(LockBase)); }
            return Locked.IsSet;
        }

        /// <summary>
        /// Sets the resource lock event to inform other threads of the state change.
        /// </summary>
        protected void EnterLock()
        {
            // Throws ObjectDisposedException after disposal, as IsLocked and ExitLock do.
            if (IsDisposed) { throw new ObjectDisposedException(nameof(LockBase)); }
            Locked.Set();
            UnLocked.Reset();
        }

        /// <summary>
        /// Releases the resource lock event.
        /// </summary>
        protected void ExitLock()
        {
            if (IsDisposed) { throw new ObjectDisposedException(nameof(LockBase)); }
            Locked.Reset();
            UnLocked.Set();
        }

        public bool IsDisposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed) { return; }

            if (disposing)
            {
                Locked.Dispose();
                Locked = null!;
                UnLocked.Dispose();
                UnLocked = null!;
            }

            // Set even when disposing is false, so any later Dispose call returns early.
            IsDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
