/*
 * Builds structured XPath queries for one Windows event provider and checks records against its ID
 * list, leaving the parsing of records to subclasses through ParseEvent. A subclass overrides
 * EventId, ProviderName and EventLocation. GetSearchQuery wraps the select element from
 * GetSearchString in a QueryList and returns an EventLogQuery over either a named log or a log
 * file. SeverityLUT and SummarizeResult give subclasses a shared level mapping and a hook to
 * reshape collected results.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// T is constrained to a protobuf message class, the type each parsed record becomes.
    /// </summary>
    public abstract class EventLogHandler<T> where T : class, Google.Protobuf.IMessage<T>
    {
        public abstract T? ParseEvent(EventRecord? eventRecord);

        protected virtual int[] EventId { get; }

        protected virtual string ProviderName { get; }

        protected virtual string EventLocation { get; }

        protected virtual string EventExtendedQueryString { get; }

        public virtual string EventType { get; }

        public virtual int EventIndex { get; }

        public virtual DateTime CollectedFromTime { get; }

        // Parameters: <path to event log>, <full condition string>, <extended query>
        protected virtual string SelectString { get => "<Select Path=\"{0}\">*[System[Provider[@Name='" + ProviderName + "'] and {1}]]{2}</Select>"; }
        // Parameters: <path to event log>, <duration>, <full condition string>, <extended query>
        protected virtual string HighWaterMarkSelectString { get => "<Select Path=\"{0}\">*[System[Provider[@Name='" + ProviderName + "'] and TimeCreated[timediff(@SystemTime)&lt;={1}] and TimeCreated[timediff(@SystemTime)&gt;= 0] and {2}]]{3}</Select>"; }

        protected string GetLocation(string? filename)
        {
            if (filename != null)
            {
                return "file://" + filename;
            }
            return EventLocation;
        }
        protected string GetExtendedQueryString()
        {
            if (string.IsNullOrEmpty(EventExtendedQueryString))
            {
                return string.Empty;
            }
            return EventExtendedQueryString;
        }

        /// <summary>
        /// These defaults apply only where a subclass does not override the property: an
        /// unoverridden EventId holds a single 0, so the query would match only EventID=0 and
        /// IsValid would accept only ID 0.
        /// </summary>
        protected EventLogHandler()
        {
            EventId = new int[1];
            ProviderName = string.Empty;
            EventLocation = string.Empty;
            EventType = string.Empty;
        }

        public EventLogQuery GetSearchQuery(DateTime? highWaterMark = null, string? filename = null)
        {
            string search = "<QueryList>" +
                "<Query Id=\"0\" Path=\"" + GetLocation(filename) + "\">" +
                GetSearchString(highWaterMark, filename) +
                "</Query>" +
            "</QueryList>";

            if (filename == null)
            {
                // The log name passed here is the fixed "System", while the QueryList XML carries
                // the handler's own EventLocation.
                return new EventLogQuery("System", PathType.LogName, search);
            }
            else
            {
                return new EventLogQuery(filename, PathType.FilePath, search);
            }
        }

        public string GetSearchString(DateTime? highWaterMark, string? filename)
        {
            // IDs are joined with "or" inside parentheses; for IDs 100 and 200 this yields
            // "(EventID=100 or EventID=200)".
            string conditions = "(" + string.Join(" or ", EventId.Select(x => $"EventID={x}")) + ")";
            string ret;
            if (highWaterMark == null)
            {
                ret = string.Format(SelectString, GetLocation(filename), conditions, GetExtendedQueryString());
            }
            else
            {
                // highWaterMark is subtracted from UtcNow, so it is compared as a UTC time. The
                // result in milliseconds, written with invariant culture so the decimal separator
                // is '.', bounds timediff(@SystemTime). A mark 90 minutes back gives 5400000,
                // which keeps only events from those 90 minutes and none stamped after now.
                var timespan = DateTime.UtcNow - highWaterMark;
                ret = string.Format(HighWaterMarkSelectString, GetLocation(filename), timespan.Value.TotalMilliseconds.ToString(CultureInfo.InvariantCulture), conditions, GetExtendedQueryString());

            }
            return ret;
        }

        /// <summary>
        /// A record passes only when it is non-null, its ID is in EventId and its provider name
        /// equals ProviderName exactly.
        /// </summary>
        public virtual bool IsValid(EventRecord? eventRecord)
        {
            return eventRecord != null &&
               Array.Exists(EventId, x => x == eventRecord.Id) &&
               eventRecord.ProviderName == ProviderName;
        }

        /// <summary>
        /// Hook for a subclass to reshape the collected list after parsing; the base leaves it
        /// unchanged.
        /// </summary>
        public virtual void SummarizeResult(ref List<KeyValuePair<ItemId, (T, DateTimeOffset)>> result)
        {
            return;
        }

        /// <summary>
        /// Maps EventRecord.Level bytes 0 to 5 to severity values; a byte outside that range has no
        /// entry, so TryGetValue fails for it.
        /// </summary>
        public static readonly IReadOnlyDictionary<byte, Datatypes.EventSeverityLevel> SeverityLUT =
            new Dictionary<byte, Datatypes.EventSeverityLevel>
            {
                {0,Datatypes.EventSeverityLevel.LogAlways },
                {1,Datatypes.EventSeverityLevel.Critical },
                {2,Datatypes.EventSeverityLevel.Error },
                {3,Datatypes.EventSeverityLevel.Warning },
                {4,Datatypes.EventSeverityLevel.Informational },
                {5,Datatypes.EventSeverityLevel.Verbose }
            };
    }
}
