using System.Diagnostics;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The agent's log file: one line a message, named after the log prefix and rolled over by the
    /// scheme that the config sets.
    /// </summary>
    public class LogFile
    {
        public enum RolloverScheme
        {
            Day,
            UniqueFile,
        }

        private readonly object _sync = new object();
        private readonly string _directory;
        private readonly string _prefix;
        private readonly RolloverScheme _scheme;
        private string _uniquePath;

        public LogFile(string directory, string prefix, RolloverScheme scheme)
        {
            _directory = directory;
            _prefix = prefix;
            _scheme = scheme;
            Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// The file that the next line goes to: one a day for <see cref="RolloverScheme.Day"/>, one a
        /// run for <see cref="RolloverScheme.UniqueFile"/>.
        /// </summary>
        public string CurrentPath
        {
            get
            {
                var now = DateTime.Now;
                if (_scheme == RolloverScheme.Day)
                {
                    return Path.Combine(_directory, $"{_prefix}_{now:yyyyMMdd}.log");
                }

                return _uniquePath ??= Path.Combine(_directory, $"{_prefix}_{now:yyyyMMdd_HHmmss}_{Environment.ProcessId}.log");
            }
        }

        public void Write(string level, string logId, string message)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{Environment.CurrentManagedThreadId}] {level} {logId}: {message}{Environment.NewLine}";
            lock (_sync)
            {
                try
                {
                    File.AppendAllText(CurrentPath, line);
                }
                catch (IOException e)
                {
                    Trace.WriteLine($"LogFile: {e.Message}: {line}");
                }
            }
        }
    }
}
