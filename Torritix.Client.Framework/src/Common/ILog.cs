namespace Torritix.Client.Framework.Common
{
    public interface ILog
    {
        /// <summary>
        /// The least severe kind of message that is written.
        /// </summary>
        LogMsgType Verbosity { get; set; }

        /// <summary>
        /// The name that the log's lines carry, cut to the width of the log's name column.
        /// </summary>
        string SubSystemTruncated { get; }

        void Write(LogMsgType type, string message);

        void Trace(string message);

        void Trace(Exception exception, string message);

        void Trace(string format, params object[] args);

        void Debug(string message);

        void Debug(string format, params object[] args);

        void Debug(Exception exception, string message);

        void Dump(string message);

        void Verbose(string message);

        void Verbose(Exception exception, string message);

        void Info(string message);

        void Info(Exception exception, string message);

        void Info(string format, params object[] args) => Info(string.Format(format, args));

        void Warning(string message);

        void Warning(Exception exception, string message);

        void Warning(string format, params object[] args) => Warning(string.Format(format, args));

        void Error(string message);

        void Error(string format, params object[] args);

        void Error(Exception exception, string message);

        void Error(Exception exception) => Error(exception, exception?.Message);

        void Fatal(string message);

        void Fatal(Exception exception, string message);

        void Fatal(string message, Exception exception) => Fatal(exception, message);
    }
}
