using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Agent
{
    /// <summary>
    /// A named logger that writes to the agent's log file.
    /// </summary>
    internal sealed class AgentLog : ILog
    {
        private readonly LogFile _logFile;
        private readonly string _logId;

        public AgentLog(LogFile logFile, string logId)
        {
            _logFile = logFile;
            _logId = logId;
        }

        public void Trace(string message) => _logFile.Write("TRACE", _logId, message);

        public void Debug(string message) => _logFile.Write("DEBUG", _logId, message);

        public void Verbose(string message) => _logFile.Write("VERBOSE", _logId, message);

        public void Info(string message) => _logFile.Write("INFO", _logId, message);

        public void Warning(string message) => _logFile.Write("WARNING", _logId, message);

        public void Error(string message) => _logFile.Write("ERROR", _logId, message);

        public void Error(Exception exception, string message) => _logFile.Write("ERROR", _logId, $"{message}: {exception}");

        public void Fatal(string message) => _logFile.Write("FATAL", _logId, message);
    }
}
