using System;
using System.Diagnostics;

namespace Torritix.Obviria.Logger
{
    /// <summary>
    /// Writes each message, with its level and logger name, to the trace listeners.
    /// </summary>
    internal sealed class TraceLog : ILog
    {
        private readonly string _name;

        public TraceLog(string name)
        {
            _name = name;
        }

        public void Debug(object message) => Write("DEBUG", message, null);

        public void Info(object message) => Write("INFO", message, null);

        public void Info(object message, Exception exception) => Write("INFO", message, exception);

        public void Warn(object message) => Write("WARN", message, null);

        public void Error(object message) => Write("ERROR", message, null);

        public void Error(object message, Exception exception) => Write("ERROR", message, exception);

        private void Write(string level, object message, Exception exception)
        {
            Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {_name} {message}{(exception == null ? string.Empty : Environment.NewLine + exception)}");
        }
    }
}
