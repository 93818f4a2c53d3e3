using Torritix.Client.Framework.Common;
using System;
using System.Runtime.Versioning;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Helpers
{
    /// <summary>
    /// This singleton class wraps the common log for the secure storage.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public sealed class Logger : ILogger
    {
        #region Instance
        /// <summary>
        /// Singleton: the first GetInstance call fixes the underlying log. Later arguments are
        /// ignored once an instance exists.
        /// </summary>
        private static readonly object _syncLock = new object();
        private static ILogger _instance;
        private Logger(ILog log = null)
        {
            if (log != null)
            {
                Log = log;
                return;
            }
        }

        /// <summary>
        /// Deprecated. Use Log property that returns an ILog.
        /// </summary>
        [Obsolete("CommonLog returns a deprecated Log class. Please use Log property that returns an ILog.", false)]
        public Common.Log CommonLog { get; private set; } = null;

        /// <summary>
        /// Property to access the Torritix.Client.Framework.Common.Log.
        /// </summary>
        public ILog Log { get; private set; } = null;

        /// <summary>
        /// This function needs to be called initially, and all the arguments set before functions can be used.
        /// </summary>
        public static ILogger GetInstance(ILog commonLog = null)
        {
            // The unlocked fast path returns the existing instance. Two first callers can both
            // pass it, and the last assignment inside the lock wins.
            if (_instance != null)
            {
                return _instance;
            }

            lock (_syncLock)
            {
                _instance = new Logger(commonLog);
            }
            return _instance;
        }
        #endregion

        #region public functions
        /// <summary>
        /// Based on the level parameter will set the verbosity level for the logger.
        /// </summary>
        /// <param name="level"></param>
        [Obsolete("This method uses deprecated feature in DCF logging system.", false)]
        public void SetVerbosity(LogMsgType level)
        {
            if (Log != null)
            {
                Log?.Trace("SetVerbosity has been deprecated in the DCF logging system.");
                Log.Verbosity = level;
            }
        }

        public void WriteLog(LogMsgType messageType, string message)
        {
            Log?.Write(messageType, message);
        }

        public void LogDump(string message)
        {
            WriteLog(LogMsgType.Dump, message);
        }

        public void LogFatal(string message)
        {
            WriteLog(LogMsgType.Fatal, message);
        }

        public void LogError(string message)
        {
            WriteLog(LogMsgType.Error, message);
        }

        public void LogWarning(string message)
        {
            WriteLog(LogMsgType.Warning, message);
        }

        public void LogInfo(string message)
        {
            WriteLog(LogMsgType.Info, message);
        }

        public void LogVerbose(string message)
        {
            WriteLog(LogMsgType.Verbose, message);
        }

        public void LogTrace(string message)
        {
            WriteLog(LogMsgType.Trace, message);
        }

        public void LogDebug(string message)
        {
            WriteLog(LogMsgType.Debug, message);
        }

        public void LogException(Exception ex)
        {
            LogException(null, ex);
        }

        /// <summary>
        /// The exception chain is logged one entry per level as errors. The first entry carries the
        /// caller's message, and deeper ones are prefixed "Inner exception". The full ToString,
        /// including stack traces, goes only to trace level.
        /// </summary>
        public void LogException(string message, Exception ex)
        {
            Exception innerException = ex;
            string innerMessage = message;

            while (innerException != null)
            {
                string exceptionMessage = !string.IsNullOrWhiteSpace(innerMessage)
                    ? innerMessage + " - " + innerException.Message
                    : innerException.Message;

                Log?.Error(exceptionMessage);

                innerException = innerException.InnerException;
                innerMessage = "Inner exception";
            }

            // Log stack trace to trace message type
            Log?.Trace(ex?.ToString());
        }
        #endregion
    }
}
