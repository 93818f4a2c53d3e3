/*
 * Provides a lock that releases itself once it has gone 100 ms without being taken again. The
 * first Lock call signals the LockBase events and starts a one-shot timer; later calls made while
 * the timer exists only push its deadline back. When the timer fires, ReleaseLock runs on the
 * thread pool and takes the sync object shared with the owner. It exits the lock only if no reset
 * happened in the meantime, and _expired carries that signal. Lock does not take the sync object
 * itself; in the shown TimedReaderWriterLock it runs inside AcquireLock's lock on the same object.
 */
using Torritix.Client.Framework.Common;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Common
{
    public class AutoReleaseLock : LockBase, IAutoReleaseLock
    {
        private Timer _autoReleaseTimer;
        private readonly object _SyncLock;
        /// <summary>
        /// True means no live timer deadline is pending. ResetTimer sets it false after a
        /// successful Change, and ReleaseLock sets it true before waiting for the sync object.
        /// </summary>
        private bool _expired = true;
        /// <summary>
        /// Idle time before release. Example: Lock at 0 ms and again at 60 ms moves the release to
        /// about 160 ms.
        /// </summary>
        private readonly int _AutoReleaseTimespanInMilliseconds = 100;

        public AutoReleaseLock(object syncLock, ILog log) : base(log)
        {
            _SyncLock = syncLock ?? throw new ArgumentNullException(nameof(syncLock));
        }

        public void Lock()
        {
            _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(Lock)} - Called.");

            // A non-null timer means the lock is already held, so the hold is extended instead of
            // being entered a second time.
            if (_autoReleaseTimer != null)
            {
                _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(Lock)} - Already running ... resetting timer.");
                ResetTimer();
                return; 
            }

            try
            {
                _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(Lock)} - Calling {nameof(EnterLock)}.");
                EnterLock();
                _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(Lock)} - Locked ... starting timer.");
                StartTimer();
                _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(Lock)} - {nameof(EnterLock)} completed.");
            }
            catch (Exception e)
            {
                _Log?.Error(e, $"{nameof(AutoReleaseLock)}.{nameof(Lock)} - Error while trying to get lock.");
                throw;
            }
        }

        /// <summary>
        /// ReleaseLock runs before base.Dispose because the base sets the events to null, and
        /// ExitLock needs them to still exist; this path also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed) { return; }

            if (disposing)
            {
                if (IsLocked())
                {
                    ReleaseLock();
                }
            }

            base.Dispose(disposing);
        }

        private void StartTimer()
        {
            _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(StartTimer)} - Starting timer.");
            _autoReleaseTimer = new Timer(AutoReleaseLockTimerElapsed);
            ResetTimer();
        }

        /// <summary>
        /// _expired becomes false only when a timer exists and Change reports success; with no
        /// timer it stays true.
        /// </summary>
        private void ResetTimer()
        {
            _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(ResetTimer)} - Resetting timer.");
            //causes timer to wait until _AutoReleaseTimespanInMilliseconds has elapsed to run the timer callback
            _expired = !(_autoReleaseTimer?.Change(_AutoReleaseTimespanInMilliseconds, Timeout.Infinite) ?? false);
            _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(ResetTimer)} - Reset timer Expired: {_expired}.");
        }

        private void AutoReleaseLockTimerElapsed(object state)
        {
            _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(AutoReleaseLockTimerElapsed)} - Timer elapsed.");
            //ensures that it will run on a thread pool and not block this method, thus freeing up the timer callback thread
            //as quickly as possible 
            Task.Run(ReleaseLock);
        }

        /// <summary>
        /// _expired is set before waiting for the sync object. A Lock call that resets the timer in
        /// between turns it back to false, so the release is skipped and the new hold survives.
        /// </summary>
        private void ReleaseLock()
        {
            _expired = true;
            lock (_SyncLock)
            {
                //the _expired flag ensures that if timer has been reset, we don't 
                //exit out the sync lock
                if (_expired)
                {
                    _autoReleaseTimer?.Dispose();
                    _autoReleaseTimer = null;
                    _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(ReleaseLock)} - Releasing lock.");
                    ExitLock();
                    _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(ReleaseLock)} - Lock released.");
                }
                else
                {
                    _Log?.Debug($"{nameof(AutoReleaseLock)}.{nameof(ReleaseLock)} - Timer was restarted while waiting for sync object.");
                }
            }
        }
    }
}
