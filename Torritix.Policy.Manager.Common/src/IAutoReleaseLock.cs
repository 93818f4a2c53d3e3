namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// A lock whose hold each call extends and that time releases, not the caller.
    /// </summary>
    public interface IAutoReleaseLock : ILockBase
    {
        /// <summary>
        /// Takes a lock that releases after a certain time has elapsed. If the method
        /// is called within this time frame, it resets the timer.
        /// </summary>
        void Lock();
    }
}
