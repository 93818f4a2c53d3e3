/*
 * Sends every logging call to one of two IDtpLog instances and picks between them again on each
 * call by running a predicate. Each Debug, Error, Fatal, Info, Trace, Verbose and Warning
 * overload, and Write, first calls SetLoggerByPredicate, which runs under a lock. It then passes
 * the message and caller info to the logger that call returns and returns this wrapper, so chained
 * calls also go through the switch. A true result from the predicate selects the second logger and
 * false selects the first. SwitchWhenNotSystemContext is a ready-made predicate based on the
 * current impersonated user.
 */
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Common.Utilities.Logging
{
    /// <summary>
    /// This implementation of IDtpLog (TechHub log interface), able to switch current logger base on predicate (callbackfunc).
    /// </summary>
    public class SwitchableLog : IDtpLog
    {
        /// <summary>
        /// Chosen when the predicate returns false; also the starting value of _currentLogger.
        /// </summary>
        private readonly IDtpLog _logger1;
        /// <summary>
        /// Chosen when the predicate returns true.
        /// </summary>
        private readonly IDtpLog _logger2;
        /// <summary>
        /// The last logger chosen; it is only written and read inside the lock in
        /// SetLoggerByPredicate.
        /// </summary>
        private IDtpLog _currentLogger;
        /// <summary>
        /// Run on every logging call, so its answer can differ from one call to the next.
        /// </summary>
        private readonly Func<bool> _predicate;
        /// <summary>
        /// Lock object that guards the predicate call and the write to _currentLogger.
        /// </summary>
        private readonly object _syncObj = new();

        /// <summary>
        /// A predicate callback, if the context is not system, it will use the second logger
        /// </summary>
        public static bool SwitchWhenNotSystemContext()
        {
            // Returns true, which selects the second logger, for any user that is not the system
            // user; for the system user it returns false and the first logger is used.
            return !(UserImpersonator.GetCurrentUser().IsSystem);
        }

        /// <summary>
        /// Only the two loggers are null-checked; predicate is stored as given, so a null one is
        /// not reported until the first logging call invokes it.
        /// </summary>
        public SwitchableLog(IDtpLog logger1, IDtpLog logger2, Func<bool> predicate)
        {
            ArgumentNullException.ThrowIfNull(logger1, nameof(logger1));
            ArgumentNullException.ThrowIfNull(logger2, nameof(logger2));

            _logger1 = logger1;
            _logger2 = logger2;
            // Stays on the first logger until a logging call runs the predicate.
            _currentLogger = _logger1;
            _predicate = predicate;
        }


        /// <summary>
        /// Called at the start of every public logging method, so the logger is chosen for each
        /// message rather than once for each instance.
        /// </summary>
        private IDtpLog SetLoggerByPredicate()
        {
            // The logger picked is returned, and each call writes through it rather than through
            // the shared field, which another thread may have set again by then.
            lock (_syncObj)
            {
                // The predicate runs while the lock is held, so a slow predicate makes concurrent
                // logging calls on this instance wait for it; true picks _logger2, false picks
                // _logger1.
                _currentLogger = _predicate.Invoke() ? _logger2 : _logger1;
                return _currentLogger;
            }
        }

        /// <summary>
        /// This wrapper does not provide the DcfLog property and throws NotSupportedException when
        /// it is read through IDtpLog.
        /// </summary>
        ILog IDtpLog.DcfLog => throw new NotSupportedException();

        public IDtpLog Debug(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Debug(msg, line, file, member);
            // Returning this rather than the inner logger keeps later chained calls going through
            // the predicate.
            return this;
        }

        public IDtpLog Debug(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Debug(ex, msg, line, file, member);
            return this;
        }

        public IDtpLog Debug(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            // Overloads that take only an exception pass string.Empty as the message to the inner
            // logger's overload that takes both an exception and a message.
            SetLoggerByPredicate().Debug(ex, string.Empty, line, file, member);
            return this;
        }

        public IDtpLog Error(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Error(msg, line, file, member);
            return this;
        }

        public IDtpLog Error(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Error(ex, msg, line, file, member);
            return this;
        }

        public IDtpLog Error(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Error(ex, string.Empty, line, file, member);
            return this;
        }

        public IDtpLog Fatal(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Fatal(msg, line, file, member);
            return this;
        }

        public IDtpLog Fatal(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Fatal(ex, msg, line, file, member);
            return this;
        }

        public IDtpLog Fatal(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Fatal(ex, string.Empty, line, file, member);
            return this;
        }

        public IDtpLog Info(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Info(msg, line, file, member);
            return this;
        }

        public IDtpLog Info(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Info(ex, msg, line, file, member);
            return this;
        }

        public IDtpLog Info(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Info(ex, string.Empty, line, file, member);
            return this;
        }

        public IDtpLog Trace(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Trace(msg, line, file, member);
            return this;
        }

        public IDtpLog Trace(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Trace(ex, msg, line, file, member);
            return this;
        }

        public IDtpLog Trace(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Trace(ex, string.Empty, line, file, member);
            return this;
        }

        /// <summary>
        /// Verbose and the other level methods differ only in which method of the chosen logger
        /// they call.
        /// </summary>
        public IDtpLog Verbose(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Verbose(msg, line, file, member);
            return this;
        }

        public IDtpLog Verbose(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Verbose(ex, msg, line, file, member);
            return this;
        }

        public IDtpLog Verbose(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Verbose(ex, string.Empty, line, file, member);
            return this;
        }

        public IDtpLog Warning(string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Warning(msg, line, file, member);
            return this;
        }

        public IDtpLog Warning(Exception ex, string msg, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Warning(ex, msg, line, file, member);
            return this;
        }

        public IDtpLog Warning(Exception ex, [CallerLineNumber] int line = 0, [CallerFilePath] string file = "", [CallerMemberName] string member = "")
        {
            SetLoggerByPredicate().Warning(ex, string.Empty, line, file, member);
            return this;
        }

        /// <summary>
        /// Explicit implementation: it can only be reached through an IDtpLog reference, and its
        /// line, file and member parameters have no caller attributes here, so the caller must pass
        /// them.
        /// </summary>
        IDtpLog IDtpLog.Write(LogLevel logLevel, string msg, int line, string file, string member)
        {
            SetLoggerByPredicate().Write(logLevel, msg, line, file, member);
            return this;
        }
    }
}
