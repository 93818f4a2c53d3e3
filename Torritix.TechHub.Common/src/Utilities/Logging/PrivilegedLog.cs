using Torritix.Client.Framework.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Common.Utilities.Logging
{
    /// <summary>
    /// Wraps an IDtpLog so that every log call is only queued on the caller's thread. The
    /// underlying logger is called later, from the queue's QueueItemAvailable handler. Each call
    /// returns this wrapper rather than the inner logger, so chained calls also go through the
    /// queue.
    /// </summary>
    public class PrivilegedLog : DebugExProperty, IDtpLog
    {
        /// <summary>
        /// Every log entry passes through this queue, and it is created once per wrapper in the
        /// constructor.
        /// </summary>
        private readonly ScheduledQueue<LogInfo> _logQueue;
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();


        /// <summary>
        /// Creates the inner logger from logId and then follows the same setup as the IDtpLog
        /// constructor.
        /// </summary>
        public PrivilegedLog(string logId) : this(DtpLog.Create(logId))
        { }


        /// <summary>
        /// The inner logger that all queued entries are finally written to.
        /// </summary>
        private IDtpLog _log;


        /// <summary>
        /// The same inner logger is also given to the base class, so both refer to one instance. A
        /// null logger is rejected here, before the queue is created or started.
        /// </summary>
        public PrivilegedLog(IDtpLog log) : base(log)
        {
            ArgumentNullException.ThrowIfNull(log, nameof(log));

            _log = log;
            _logQueue = new ScheduledQueue<LogInfo>();
            // The handler is attached before StartMonitor so that no queued item can be dispatched
            // while nothing is subscribed.
            _logQueue.QueueItemAvailable += WriteToLogAsync;
            _logQueue.StartMonitor(TimeSpan.FromSeconds(1), false);
        }

        /// <summary>
        /// All level methods funnel through here, so the queue is the only path to the inner
        /// logger. The default caller-info values apply only if a call omits them, and every call
        /// in this class supplies them.
        /// </summary>
        private void Write(LogLevel logLevel, Exception? ex, string msg, int line = 0, string file = "", string member = "")
        {
            // The UtcNow timestamp is handed to the queue as the item's time and comes back as
            // actionTime in WriteToLogAsync, which does not pass it on. The time the underlying
            // logger records is therefore the time the entry is written, not the time it was
            // queued. With a one-second monitor interval these can differ by about a second or
            // more.
            _logQueue.Enqueue(DateTimeOffset.UtcNow, new LogInfo(
                LogLevel: logLevel,
                Exception: ex,
                Message: msg,
                Line: line,
                File: file,
                Member: member));
        }

        /// <summary>
        /// Maps each queued entry onto the matching level method of the inner logger. The line,
        /// file and member captured at the original call site are passed through unchanged. As a
        /// result the inner logger attributes the entry to the code that called this wrapper, not
        /// to this method.
        /// </summary>
        private Task WriteToLogAsync(DateTimeOffset actionTime, LogInfo logInfo)
        {
            switch (logInfo.LogLevel)
            {
                case LogLevel.Debug:
                    // An entry with a null exception goes to the message-only overload. For
                    // example, Debug(null, "x") is written exactly like Debug("x").
                    if (logInfo.Exception is not null)
                    {
                        _log.Debug(logInfo.Exception, logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    else
                    {
                        _log.Debug(logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    break;

                case LogLevel.Fatal:
                    if (logInfo.Exception is not null)
                    {
                        _log.Fatal(logInfo.Exception, logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    else
                    {
                        _log.Fatal(logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    break;

                case LogLevel.Verbose:
                    if (logInfo.Exception is not null)
                    {
                        _log.Verbose(logInfo.Exception, logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    else
                    {
                        _log.Verbose(logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    break;

                case LogLevel.Error:
                    if (logInfo.Exception is not null)
                    {
                        _log.Error(logInfo.Exception, logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    else
                    {
                        _log.Error(logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    break;

                case LogLevel.Info:
                    if (logInfo.Exception is not null)
                    {
                        _log.Info(logInfo.Exception, logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    else
                    {
                        _log.Info(logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    break;

                case LogLevel.Trace:
                    if (logInfo.Exception is not null)
                    {
                        _log.Trace(logInfo.Exception, logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    else
                    {
                        _log.Trace(logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    break;

                case LogLevel.Warning:
                    if (logInfo.Exception is not null)
                    {
                        _log.Warning(logInfo.Exception, logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    else
                    {
                        _log.Warning(logInfo.Message, logInfo.Line, logInfo.File, logInfo.Member);
                    }
                    break;

                case LogLevel.None:
                default:
                    // LogLevel.None and any undefined level are rejected here, when the queued
                    // item is dispatched, not in Write. The public overload that queued the entry
                    // has already returned, so the caller that passed the bad level is not the one
                    // that sees this exception. Only IDtpLog.Write takes an arbitrary level; every
                    // other entry point passes a fixed, supported one.
                    throw new InvalidOperationException($"{logInfo.LogLevel} is not supported");
            }


            // All work is synchronous, so a completed task is returned only to satisfy the
            // handler's Task-returning signature.
            return Task.CompletedTask;
        }


        public void Stop()
        {
            // Cancel must come before Dispose, because a disposed source cannot be cancelled.
            // Calling Stop a second time throws ObjectDisposedException from Cancel.
            _cts.Cancel();
            _cts.Dispose();
        }


        #region obsolete

        /// <summary>
        /// Gets the underlying DCF logger.
        /// </summary>
        [Obsolete]
        public ILog DcfLog => _log.DcfLog;

        #endregion

        #region Debug

        /// <summary>
        /// Logs a message at the Debug level.
        /// </summary>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Debug(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Debug, null, msg, line, file, member);

            // Returning this wrapper keeps chained calls going through the queue as well.
            return this;
        }
        /// <summary>
        /// Logs a message at the Debug level.
        /// </summary>
        /// <param name="ex">Exception to output</param>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Debug(Exception? ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            // Here ex may be null. In that case the entry is written through the message-only
            // overload at dispatch time.
            Write(LogLevel.Debug, ex, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Debug level.
        /// </summary>
        /// <param name="ex">The exception to output.</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Debug(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            // Exception-only overloads queue an empty message. This routes them to the inner
            // logger's exception-and-message overload, with the exception carrying the content.
            Write(LogLevel.Debug, ex, string.Empty, line, file, member);

            return this;
        }

        #endregion

        #region Error

        /// <summary>
        /// Logs a message at the Error level.
        /// </summary>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Error(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Error, null, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Error level.
        /// </summary>
        /// <param name="ex">The exception to output.</param>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Error(Exception? ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Error, ex, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Error level.
        /// </summary>
        /// <param name="ex">The exception to output.</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Error(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Error, ex, string.Empty, line, file, member);

            return this;
        }

        #endregion

        #region Fatal

        /// <summary>
        /// Logs a message at the Fatal level.
        /// </summary>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Fatal(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Fatal, null, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Fatal level.
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Fatal(Exception? ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Fatal, ex, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Fatal level.
        /// </summary>
        /// <param name="ex">Exception to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Fatal(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Fatal, ex, string.Empty, line, file, member);

            return this;
        }

        #endregion

        #region Info

        /// <summary>
        /// Logs a message at the Info level.
        /// </summary>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Info(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Info, null, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Info level.
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Info(Exception? ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Info, ex, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Info level.
        /// </summary>
        /// <param name="ex">The exception to output.</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Info(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Info, ex, string.Empty, line, file, member);

            return this;
        }

        #endregion

        #region Trace

        /// <summary>
        /// Logs a message at the Trace level.
        /// </summary>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Trace(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Trace, null, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Trace level.
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Trace(Exception? ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Trace, ex, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Trace level.
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Trace(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Trace, ex, string.Empty, line, file, member);

            return this;
        }

        #endregion

        #region Verbose

        /// <summary>
        /// Logs a message at the Verbose level
        /// </summary>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Verbose(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Verbose, null, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Verbose level
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        ///<param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Verbose(Exception? ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Verbose, ex, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Verbose level
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Verbose(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Verbose, ex, string.Empty, line, file, member);

            return this;
        }

        #endregion

        #region Warning

        /// <summary>
        /// Logs a message at the Warning level.
        /// </summary>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Warning(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Warning, null, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Warning level.
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="msg">Message to output</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Warning(Exception? ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Warning, ex, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Logs a message at the Warning level.
        /// </summary>
        /// <param name="ex">Exception to output.</param>
        /// <param name="line">Line number of the code that called this function</param>
        /// <param name="file">File of the code that called this function</param>
        /// <param name="member">Member of the code that called this function</param>
        /// <returns>This logger</returns>
        public IDtpLog Warning(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            Write(LogLevel.Warning, ex, string.Empty, line, file, member);

            return this;
        }

        #endregion

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an IDtpLog
        /// reference. Here the level is whatever the caller passes, so None or an undefined value
        /// is accepted now and rejected only at dispatch. There is no exception parameter, so the
        /// entry is always queued without one.
        /// </summary>
        IDtpLog IDtpLog.Write(LogLevel logLevel, string msg, int line, string file, string member)
        {
            Write(logLevel, null, msg, line, file, member);

            return this;
        }

        /// <summary>
        /// Holds everything needed to replay one call on the inner logger later. The caller details
        /// are stored because they cannot be recaptured once the call has left the original call
        /// site.
        /// </summary>
        private record LogInfo(
            LogLevel LogLevel,
            Exception? Exception,
            string Message,
            int Line,
            string File,
            string Member);
    }
}
