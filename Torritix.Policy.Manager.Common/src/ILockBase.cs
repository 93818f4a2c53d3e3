using System.Threading;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Lock state exposed as events to wait on. Locked and UnLocked are kept opposite to each
    /// other.
    /// </summary>
    public interface ILockBase
    {
        /// <summary>
        /// The handle that once signaled informs all waiting resources that
        /// the waiting resource has been "locked".
        /// </summary>
        ManualResetEventSlim Locked { get; }

        /// <summary>
        /// An event handle that once signaled informs all waiting resources
        /// that the resource lock, has been "unlocked".
        /// </summary>
        ManualResetEventSlim UnLocked { get; }

        /// <summary>
        /// Retrieves a boolean flag whether the underlying lock is locked.
        /// </summary>
        /// <returns>bool - true if the lock is locked and false if it isn't.</returns>
        bool IsLocked();
    }
}
