// Stand-in for System.Diagnostics.EventLog, the writing to the Windows event log, which this machine
// lacks. Sources and logs live in this process: a source is registered to a log (WriteEntry registers
// an unknown source to the Application log, as on Windows), and an entry written to a log is raised,
// on another thread, to each EventLog of that log whose EnableRaisingEvents is set. Only the members
// that the project calls are here.
namespace System.Diagnostics
{
    public enum EventLogEntryType
    {
        Error = 1,
    }

    public class EventLogEntry
    {
        internal EventLogEntry()
        {
        }

        /// <summary>
        /// WriteEntry writes event id 0.
        /// </summary>
        public long InstanceId { get; }
    }

    public class EntryWrittenEventArgs : EventArgs
    {
        internal EntryWrittenEventArgs(EventLogEntry entry)
        {
            Entry = entry;
        }

        public EventLogEntry Entry { get; }
    }

    public delegate void EntryWrittenEventHandler(object sender, EntryWrittenEventArgs e);

    public class EventLog : IDisposable
    {
        private static readonly Dictionary<string, string> Sources = new(StringComparer.OrdinalIgnoreCase);
        private static readonly List<EventLog> Listening = new();

        public EventLog(string logName)
        {
            Log = logName;
        }

        private string Log { get; }

        public event EntryWrittenEventHandler EntryWritten;

        public bool EnableRaisingEvents
        {
            get { lock (Sources) return Listening.Contains(this); }
            set
            {
                lock (Sources)
                {
                    Listening.Remove(this);
                    if (value)
                    {
                        Listening.Add(this);
                    }
                }
            }
        }

        public static bool SourceExists(string source)
        {
            lock (Sources)
            {
                return Sources.ContainsKey(source);
            }
        }

        public static void CreateEventSource(string source, string logName)
        {
            lock (Sources)
            {
                if (Sources.ContainsKey(source))
                {
                    throw new ArgumentException($"Source {source} already exists on the local computer.");
                }

                Sources[source] = logName;
            }
        }

        public static void WriteEntry(string source, string message, EventLogEntryType type)
        {
            var entry = new EventLogEntry();
            List<EventLog> listeners;
            lock (Sources)
            {
                if (!Sources.TryGetValue(source, out var logName))
                {
                    Sources[source] = logName = "Application";
                }

                listeners = Listening.Where(l => string.Equals(l.Log, logName, StringComparison.OrdinalIgnoreCase)).ToList();
            }

            foreach (var listener in listeners)
            {
                ThreadPool.QueueUserWorkItem(_ => listener.EntryWritten?.Invoke(listener, new EntryWrittenEventArgs(entry)));
            }
        }

        public void Dispose()
        {
            EnableRaisingEvents = false;
        }
    }
}
