// Stand-in for the Windows event log service's stored logs (System.Diagnostics.Eventing.Reader), which
// this machine lacks. The records come from the JSON file that the TORRITIX_EVENT_LOG_FILE environment
// variable names, listed by log name or by exported log file path; with none set there are no records.
//   { "System": [ { "Id": 41, "ProviderName": "Microsoft-Windows-Kernel-Power", "Level": 1,
//                   "TimeCreated": "2024-05-01T10:00:00Z", "RecordId": 7, "Properties": [ 0, "text" ] } ] }
// A query selects records as the event log service does: the XPath filter of each <Select> of a
// structured query (or the plain filter of the query, for the query's own path) is evaluated over the
// record's event XML (System/Provider/@Name, EventID, Level, TimeCreated/@SystemTime, EventRecordID,
// EventData/Data), with the service's timediff(@SystemTime), the age of the record in milliseconds.
using System.Globalization;
using System.Text.Json;
using System.Xml.Linq;
using System.Xml.XPath;

namespace System.Diagnostics.Eventing.Reader
{
    internal static class EventLogRepository
    {
        internal const string FileVariable = "TORRITIX_EVENT_LOG_FILE";

        private const string FilePrefix = "file://";

        internal static List<EventRecord> Query(EventLogQuery query)
        {
            var path = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(path))
            {
                return new List<EventRecord>();
            }

            using var document = JsonDocument.Parse(File.ReadAllText(path));
            var now = DateTimeOffset.UtcNow;
            var records = new List<EventRecord>();
            foreach (var (logPath, filter) in Selects(query))
            {
                foreach (var log in document.RootElement.EnumerateObject())
                {
                    if (!string.Equals(log.Name, logPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    foreach (var item in log.Value.EnumerateArray())
                    {
                        var record = ToRecord(item);
                        if (Matches(record, filter, now))
                        {
                            records.Add(record);
                        }
                    }
                }
            }

            return records;
        }

        /// <summary>
        /// Each (log or file, XPath filter) that the query selects.
        /// </summary>
        private static IEnumerable<(string Path, string Filter)> Selects(EventLogQuery query)
        {
            var text = query.Query?.Trim();
            if (string.IsNullOrEmpty(text) || !text.StartsWith('<'))
            {
                yield return (query.Path, string.IsNullOrEmpty(text) ? "*" : text);
                yield break;
            }

            foreach (var select in XDocument.Parse(text).Descendants("Select"))
            {
                var path = (string)select.Attribute("Path") ?? (string)select.Parent?.Attribute("Path") ?? query.Path;
                if (path.StartsWith(FilePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    path = path[FilePrefix.Length..];
                }

                yield return (path, select.Value);
            }
        }

        private static EventRecord ToRecord(JsonElement item)
        {
            var record = new EventRecord();
            foreach (var property in item.EnumerateObject())
            {
                var value = property.Value;
                switch (property.Name)
                {
                    case nameof(EventRecord.Id): record.Id = value.GetInt32(); break;
                    case nameof(EventRecord.ProviderName): record.ProviderName = value.GetString(); break;
                    case nameof(EventRecord.Level): record.Level = value.GetByte(); break;
                    case nameof(EventRecord.RecordId): record.RecordId = value.GetInt64(); break;
                    case nameof(EventRecord.TimeCreated):
                        record.TimeCreated = DateTimeOffset.Parse(value.GetString(), CultureInfo.InvariantCulture).LocalDateTime;
                        break;
                    case nameof(EventRecord.Properties):
                        record.Properties = value.EnumerateArray().Select(v => new EventProperty(ToValue(v))).ToList();
                        break;
                }
            }

            return record;
        }

        private static object ToValue(JsonElement value) => value.ValueKind switch
        {
            JsonValueKind.String => value.GetString(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            JsonValueKind.Number when value.TryGetInt32(out var i) => i,
            JsonValueKind.Number when value.TryGetInt64(out var l) => l,
            JsonValueKind.Number => value.GetDouble(),
            _ => null,
        };

        private static bool Matches(EventRecord record, string filter, DateTimeOffset now)
        {
            var system = new XElement("System",
                new XElement("Provider", new XAttribute("Name", record.ProviderName ?? string.Empty)),
                new XElement("EventID", record.Id),
                record.Level is { } level ? new XElement("Level", level) : null,
                record.RecordId is { } id ? new XElement("EventRecordID", id) : null,
                record.TimeCreated is { } time
                    ? new XElement("TimeCreated",
                        new XAttribute("SystemTime", time.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture)),
                        new XAttribute("TimeDiff", (now - time.ToUniversalTime()).TotalMilliseconds.ToString(CultureInfo.InvariantCulture)))
                    : null);
            var eventData = new XElement("EventData",
                record.Properties.Select(p => new XElement("Data", Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
            var navigator = new XDocument(new XElement("Event", system, eventData)).CreateNavigator();

            // timediff(@SystemTime) is the event log service's own function: here each TimeCreated
            // carries that age as an attribute.
            var xpath = filter.Replace("timediff(@SystemTime)", "@TimeDiff", StringComparison.Ordinal);
            return (bool)navigator.Evaluate("boolean(" + xpath + ")");
        }
    }
}
