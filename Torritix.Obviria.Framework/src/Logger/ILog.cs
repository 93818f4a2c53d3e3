using System;

namespace Torritix.Obviria.Logger
{
    /// <summary>
    /// A logger named after the type that asked for it.
    /// </summary>
    public interface ILog
    {
        void Debug(object message);

        void Info(object message);

        void Info(object message, Exception exception);

        void Warn(object message);

        void Error(object message);

        void Error(object message, Exception exception);
    }
}
