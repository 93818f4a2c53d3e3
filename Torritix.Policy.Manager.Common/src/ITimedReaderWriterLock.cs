using System;
using Torritix.Policy.Manager.Common;
using System.Threading.Tasks;
using System.Threading;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Interface for a lock that allows multiple readers, but only one writer. If any of the readers are active, the writer cannot enter.
    /// This lock allows for timeouts on both read and write. The reader is intended to grab the lock only for the initial part of code that
    /// cannot be interrupted for things like a swap where the system would be in an inconsistent state otherwise if that code is interrupted.
    /// </summary>
    public interface ITimedReaderWriterLock
    {
        /// <summary>
        /// Attempts to obtain the read lock
        /// </summary>
        /// <param name="timeout">Time to wait in milliseconds</param>
        /// <param name="cancellationToken">Cancellation token to cancel bubble</param>
        public Task<bool> TryGetReadLockAsync(int timeout, CancellationToken cancellationToken );
        /// <summary>
        /// Attempts to obtain the write lock. 
        /// </summary>
        public Task<bool> TryGetWriteLockAsync(Guid adapterId, int timeout, CancellationToken cancellationToken);
        /// <summary>
        /// Releases a write lock
        /// </summary>
        public void ReleaseWriteLock(Guid adapterId);
    }
}
