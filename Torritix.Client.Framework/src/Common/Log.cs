namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// A named logger that writes to its agent's log file.
    /// </summary>
    public sealed class Log : ILog
    {
        private readonly LogFile _logFile;
        private readonly string _logId;

        public Log(LogFile logFile, string logId)
        {
            _logFile = logFile;
            _logId = logId;
        }

        /// <summary>
        /// The width of the name column in the log's lines.
        /// </summary>
        private const int SubSystemWidth = 16;

        public LogMsgType Verbosity { get; set; } = LogMsgType.Debug;

        public string SubSystemTruncated => _logId.Length <= SubSystemWidth ? _logId : _logId.Substring(0, SubSystemWidth);

        public void Write(LogMsgType type, string message)
        {
            if (type <= Verbosity)
            {
                _logFile.Write(type.ToString().ToUpperInvariant(), _logId, message);
            }
        }

        public void Trace(string message) => Write(LogMsgType.Trace, message);

        public void Trace(Exception exception, string message) => Write(LogMsgType.Trace, $"{message}: {exception}");

        public void Trace(string format, params object[] args) => Trace(string.Format(format, args));

        public void Debug(string message) => Write(LogMsgType.Debug, message);

        public void Debug(string format, params object[] args) => Debug(string.Format(format, args));

        public void Debug(Exception exception) => Write(LogMsgType.Debug, exception.ToString());

        public void Debug(Exception exception, string message) => Write(LogMsgType.Debug, $"{message}: {exception}");

        public void Dump(string message) => Write(LogMsgType.Dump, message);

        public void Verbose(string message) => Write(LogMsgType.Verbose, message);

        public void Verbose(Exception exception, string message) => Write(LogMsgType.Verbose, $"{message}: {exception}");

        public void Info(string message) => Write(LogMsgType.Info, message);

        public void Info(Exception exception, string message) => Write(LogMsgType.Info, $"{message}: {exception}");

        public void Warning(string message) => Write(LogMsgType.Warning, message);

        public void Warning(Exception exception, string message) => Write(LogMsgType.Warning, $"{message}: {exception}");

        public void Error(string message) => Write(LogMsgType.Error, message);

        public void Error(string format, params object[] args) => Error(string.Format(format, args));

        public void Error(Exception exception, string message) => Write(LogMsgType.Error, $"{message}: {exception}");

        public void Fatal(string message) => Write(LogMsgType.Fatal, message);

        public void Fatal(Exception exception, string message) => Write(LogMsgType.Fatal, $"{message}: {exception}");
    }
}
