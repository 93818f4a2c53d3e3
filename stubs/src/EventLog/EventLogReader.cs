// Stand-in for System.Diagnostics.Eventing.Reader's EventLogQuery, EventLogReader, EventRecord and
// EventProperty, the reading of the Windows event log, which this machine lacks: the reader gives, in
// order, the records of the stand-in's file that the query selects (see EventLogRepository.cs). Only the
// members that the project calls are here.
namespace System.Diagnostics.Eventing.Reader
{
    public enum PathType
    {
        LogName = 1,
        FilePath = 2,
    }

    public class EventLogQuery
    {
        public EventLogQuery(string path, PathType pathType, string query)
        {
            Path = path;
            PathType = pathType;
            Query = query;
        }

        internal string Path { get; }

        internal PathType PathType { get; }

        internal string Query { get; }
    }

    public class EventProperty
    {
        internal EventProperty(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class EventRecord : IDisposable
    {
        internal EventRecord()
        {
        }

        public int Id { get; internal set; }

        public string ProviderName { get; internal set; }

        public byte? Level { get; internal set; }

        public long? RecordId { get; internal set; }

        public DateTime? TimeCreated { get; internal set; }

        public IList<EventProperty> Properties { get; internal set; } = new List<EventProperty>();

        public void Dispose()
        {
        }
    }

    public class EventLogReader : IDisposable
    {
        private readonly List<EventRecord> _records;
        private int _next;

        public EventLogReader(EventLogQuery eventQuery)
        {
            _records = EventLogRepository.Query(eventQuery);
        }

        /// <summary>
        /// The next record, or null after the last.
        /// </summary>
        public EventRecord ReadEvent() => _next < _records.Count ? _records[_next++] : null;

        public void Dispose()
        {
        }
    }
}
