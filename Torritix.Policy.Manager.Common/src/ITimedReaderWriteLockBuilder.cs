using Torritix.Policy.Manager.Common;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Simple factory to create a timed read/write lock. 
    /// </summary>
    public interface ITimedReaderWriteLockBuilder
    {
        /// <summary>
        /// Whether each call returns a distinct lock is up to the implementation.
        /// </summary>
        ITimedReaderWriterLock Create();
    }
}
