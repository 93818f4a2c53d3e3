using System;
using Torritix.Policy.Manager.Common;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// This class will allow us to hold onto a lock object while it is still in use.
    /// </summary>
    public interface IReferenceCounterLock : ILockBase
    {
        /// <summary>
        /// Requests a lock
        /// </summary>
        /// <param name="id">id of lock</param>
        void Lock(Guid id);
        /// <summary>
        /// Releases a lock
        /// </summary>
        /// <param name="id">id of lock</param>
        void ReleaseLock(Guid id);
    }
}
