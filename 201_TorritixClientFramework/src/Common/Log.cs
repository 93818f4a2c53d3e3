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

        public void Trace(string message) => _logFile.Write("TRACE", _logId, message);

        public void Trace(string format, params object[] args) => Trace(string.Format(format, args));

        public void Debug(string message) => _logFile.Write("DEBUG", _logId, message);

        public void Verbose(string message) => _logFile.Write("VERBOSE", _logId, message);

        public void Info(string message) => _logFile.Write("INFO", _logId, message);

        public void Warning(string message) => _logFile.Write("WARNING", _logId, message);

        public void Warning(Exception exception, string message) => _logFile.Write("WARNING", _logId, $"{message}: {exception}");

        public void Error(string message) => _logFile.Write("ERROR", _logId, message);

        public void Error(string format, params object[] args) => Error(string.Format(format, args));

        public void Error(Exception exception, string message) => _logFile.Write("ERROR", _logId, $"{message}: {exception}");

        public void Fatal(string message) => _logFile.Write("FATAL", _logId, message);
    }
}
