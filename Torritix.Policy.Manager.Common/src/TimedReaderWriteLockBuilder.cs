/*
 * Creates a new TimedReaderWriterLock on each Create call, each sharing the builder's logger.
 */
using Torritix.Client.Framework.Common;

namespace Torritix.Policy.Manager.Common
{
    public class TimedReaderWriteLockBuilder : ITimedReaderWriteLockBuilder
    {
        private readonly ILog _Log;
        public TimedReaderWriteLockBuilder(ILog log) 
        {
            _Log = log;
        }

        public ITimedReaderWriterLock Create()
        {
            return new TimedReaderWriterLock(_Log);
        }
    }
}
