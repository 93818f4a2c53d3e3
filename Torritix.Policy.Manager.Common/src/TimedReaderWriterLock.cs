using Torritix.Client.Framework.Common;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Reads wait until no writer holds the write lock. Writes wait for the read lock, which
    /// releases itself 100 ms after the last read.
    /// </summary>
    public class TimedReaderWriterLock : ITimedReaderWriterLock
    {
        private readonly ILog _Log;
        private readonly IAutoReleaseLock _ReadLock;
        private readonly IReferenceCounterLock _WriteLock;
        /// <summary>
        /// Shared with the read lock, so its timed release cannot interleave with the
        /// check-then-lock in AcquireLock.
        /// </summary>
        private readonly object _SyncLock = new object();

        public TimedReaderWriterLock(ILog log)
        {
            _Log = log;
            _ReadLock = new AutoReleaseLock(_SyncLock, log);
            _WriteLock = new ReferenceCounterLock(log);
        } 

        public async Task<bool> TryGetReadLockAsync(int timeout, CancellationToken cancellationToken)
        {
            _Log?.Trace($"{nameof(TryGetReadLockAsync)} - Called.");

            // Note: ReadLockRequested has to wait for the writes to finish off
            // ... whilst blocking writes need to wait for any reads to finish off:
            return await TryGetLockAsync(_WriteLock, () => _ReadLock.Lock(), timeout, cancellationToken);
        }

        public async Task<bool> TryGetWriteLockAsync(Guid adapterId, int timeout, CancellationToken cancellationToken)
        {
            _Log?.Trace($"{nameof(TryGetWriteLockAsync)} - Called.");

            // Note: Writes has to wait for the reads to finish off
            // ... whilst blocking reads need to wait for any writes to finish off:
            return await TryGetLockAsync(_ReadLock, () => _WriteLock.Lock(adapterId), timeout, cancellationToken);
        }

        /// <summary>
        /// Throws InvalidOperationException if no writer holds the lock; otherwise only this
        /// adapter's hold is dropped.
        /// </summary>
        public void ReleaseWriteLock(Guid adapterId)
        {
            _Log?.Trace($"{nameof(ReleaseWriteLock)} - Called.");
            lock (_SyncLock)
            {
                _Log?.Trace($"{nameof(ReleaseWriteLock)} - Critical section acquired.");
                if (_WriteLock.IsLocked())
                {
                    _Log?.Trace($"{nameof(ReleaseWriteLock)} - Writer lock was locked. Releasing lock.");
                    _WriteLock.ReleaseLock(adapterId);
                }
                else
                {
                    throw new InvalidOperationException($"{nameof(ReleaseWriteLock)} - Write lock is not locked.");
                }
                _Log?.Trace($"{nameof(ReleaseWriteLock)} - Releasing critical section.");
            }
        }

        /// <summary>
        /// Waits for lockToWaitFor to be unlocked, then takes the other lock under the sync object.
        /// If it was re-locked meanwhile, it waits again while time remains.
        /// </summary>
        private Task<bool> TryGetLockAsync(ILockBase lockToWaitFor, Action lockAction, int timeout, CancellationToken cancellationToken)
        {
            return Task.Run(() => 
            {
                var acquireLock = false;
                do
                {
                    // The name is the requested lock, not the one being waited on: waiting on the
                    // write counter means a read was requested.
                    var lockName = lockToWaitFor is IReferenceCounterLock ? "read" : "write";
                    var stopWatch = Stopwatch.StartNew();
                    if (!lockToWaitFor.UnLocked.Wait(timeout, cancellationToken))
                    {
                        //if timeout has elapsed, check for cancellation ... could be responsible for timeout:
                        cancellationToken.ThrowIfCancellationRequested();
                        //if no cancellation request, log the exception and return false to notify waiting resource of timeout:
                        //note: this will never silently kill the caller. The caller may ignore the results of the task, which
                        //will prevent the ultimate caller from knowing, but any call paths that can accomplish that already exist
                        //and are in the codebase.
                        _Log?.Error($"{nameof(TryGetLockAsync)} - Timeout while trying to get a '{lockName}' lock.");
                        return Task.FromResult(false);
                    }

                    //if no exception from token, signal was received that lock was released, so enter critical section and acquire the lock:
                    acquireLock = AcquireLock(lockToWaitFor, lockAction);
                    if(!acquireLock)
                    {
                        //recalculate how much time is left on timeout for waiting thread:
                        stopWatch.Stop();
                        // Only the time spent in this pass is deducted. Example: with 500 ms and a
                        // 120 ms pass, the next wait gets 380 ms.
                        timeout -= (int) stopWatch.ElapsedMilliseconds;
                    }
                    else
                    {
                        _Log?.Trace($"{nameof(TryGetLockAsync)} - Requested '{lockName}' lock was acquired.");
                    }
                    if (!acquireLock)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                } while (timeout > 0 && !acquireLock);

                return Task.FromResult(acquireLock);

            }, cancellationToken);
        }

        //need this to check for the locked flag, then set it within the context of the caller's critical section:
        private bool AcquireLock(ILockBase lockToWait, Action lockAction)
        {
            lock (_SyncLock)
            {
                _Log?.Trace($"{nameof(AcquireLock)} - Entering critical section.");
                // Another thread may have re-locked since the wait returned; returning false sends
                // the caller back to wait.
                if(lockToWait.IsLocked())
                {
                    var lockName = lockToWait is IAutoReleaseLock ? "read" : "write";
                    _Log?.Trace($"{nameof(AcquireLock)} - '{lockName}' lock was re-locked.");
                    return false;
                }
                lockAction.Invoke();
                _Log?.Trace($"{nameof(AcquireLock)} - Lock action done. Exiting critical section.");
            }
            return true;
        }
    }
}
