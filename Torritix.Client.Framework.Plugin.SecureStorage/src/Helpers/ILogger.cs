using System;
using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Helpers
{
    /// <summary>
    /// Specifies a logger
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// The common log
        /// </summary>
        [Obsolete("CommonLog uses a deprecated Log class. Please use Log property.", false)]
        Log CommonLog { get; }

        /// <summary>
        /// The common logger
        /// </summary>
        ILog Log { get; }

        /// <summary>
        /// Sets the verbosity for the common logger
        /// </summary>
        /// <param name="level"></param>
        [Obsolete("This method uses deprecated feature in DCF logging system.", false)]
        void SetVerbosity(LogMsgType level);

        /// <summary>
        /// Writes the specified message to the logs with the specified type
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="message"></param>
        void WriteLog(LogMsgType messageType, String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.DUMP"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogDump(String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.FATAL"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogFatal(String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.ERROR"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogError(String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.WARNING"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogWarning(String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.INFO"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogInfo(String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.VERBOSE"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogVerbose(String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.TRACE"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogTrace(String message);

        /// <summary>
        /// Writes a <see cref="LogMsgType.DEBUG"/> log message.
        /// </summary>
        /// <param name="message">The log message text.</param>
        void LogDebug(String message);

        /// <summary>
        /// Writes an exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        void LogException(Exception ex);

        /// <summary>
        /// Writes an exception with a specified message.
        /// </summary>
        /// <param name="message">The log message.</param>
        /// <param name="ex">The exception.</param>
        void LogException(string message, Exception ex);
    }
}
