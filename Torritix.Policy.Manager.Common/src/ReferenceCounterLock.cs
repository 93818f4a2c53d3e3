/*
 * Keeps a lock signaled while at least one distinct id holds it: the first id added enters the
 * lock and removing the last one exits it.
 */
using Torritix.Client.Framework.Common;
using System;
using System.Collections.Generic;

namespace Torritix.Policy.Manager.Common
{
    public class ReferenceCounterLock : LockBase, IReferenceCounterLock
    {
        private readonly HashSet<Guid> _Locks;

        public ReferenceCounterLock(ILog log) : base(log)
        {
            _Locks = new HashSet<Guid>();
        }

        public void Lock(Guid id)
        {
            _Log?.Debug($"{nameof(ReferenceCounterLock)}.{nameof(Lock)} - called for {id}.");

            // Duplicate ids are ignored, so one release per id is enough. Example: Lock(a),
            // Lock(b), Lock(a) leaves {a, b}; ReleaseLock(a) keeps the lock held, and
            // ReleaseLock(b) unlocks it.
            if (_Locks.Add(id) && _Locks.Count == 1)
            {
                _Log?.Debug($"{nameof(ReferenceCounterLock)}.{nameof(Lock)} - Calling {nameof(EnterLock)} for {id}.");
                EnterLock();
                _Log?.Debug($"{nameof(ReferenceCounterLock)}.{nameof(Lock)} - Exiting {nameof(EnterLock)} for {id}.");
            }
        }

        public void ReleaseLock(Guid id)
        {
            _Log?.Debug($"{nameof(ReferenceCounterLock)}.{nameof(ReleaseLock)} - called for {id}.");
            // Releasing an id that was never locked does nothing.
            if (_Locks.Remove(id) && _Locks.Count == 0)
            {
                _Log?.Debug($"{nameof(ReferenceCounterLock)}.{nameof(ReleaseLock)} - Calling {nameof(ExitLock)} for {id}.");
                ExitLock();
                _Log?.Debug($"{nameof(ReferenceCounterLock)}.{nameof(ReleaseLock)} - Exiting {nameof(ExitLock)} for {id}.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed) { return; }

            if (disposing)
            {
                // Clears all holders, so the lock is exited however many ids remain.
                if (IsLocked())
                {
                    _Locks.Clear();
                    ExitLock();
                }
            }

            base.Dispose(disposing);
        }
    }
}
