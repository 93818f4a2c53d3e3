/*
 * Reports the latest OS start time, taken from event 6005 of the EventLog provider in the System
 * log and persisted under the LastStartTime key. The constructor loads the stored time, and
 * ParseEvent advances and stores it only for a newer record. SummarizeResult leaves the result
 * list with at most one entry, creating one from the stored time when parsing produced none.
 */
using System.Diagnostics.Eventing.Reader;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Common.Utilities.Helpers;
using Google.Protobuf.WellKnownTypes;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    internal class OsBootInfoHandler : EventLogHandler<OsBootInfo>
    {
        private readonly IDtpLog _log;
        private int _bootInfoIndex;
        private readonly DateTime _collectedFromTime;
        private readonly DateTimePersistentStore _dateTimePersistentStore;
        /// <summary>
        /// Latest boot time seen so far, in UTC once set by ParseEvent; default means no boot is
        /// known yet.
        /// </summary>
        private DateTime _startTime;
        private const string LastStartTimeKeyString = "LastStartTime";

        public OsBootInfoHandler(IDtpLog log, DateTime collectedFromTime, DateTimePersistentStore dateTimePersistentStore)
        { 
            _log = log;
            _collectedFromTime = collectedFromTime;
            _dateTimePersistentStore = dateTimePersistentStore;
            // Seeds _startTime from storage, so a record no newer than the stored time is not
            // reported again.
            _startTime = _dateTimePersistentStore.GetTimeInfo(LastStartTimeKeyString);
        }

        private OsBootInfo? GenerateOsBootInfo()
        {
            // No boot recorded yet, so there is nothing to report.
            if (_startTime == default)
            {
                return null;
            }

            // Timestamp.FromDateTime accepts only DateTimeKind.Utc; SpecifyKind relabels the value
            // without shifting its ticks.
            return new OsBootInfo()
            {
                LastStartTime = Timestamp.FromDateTime(DateTime.SpecifyKind(_startTime, DateTimeKind.Utc)),
                Name = "OS Boot Info",
                Description = "OS Boot Information"
            };
        }

        protected override int[] EventId => new int[] {
            6005
        };

        protected override string ProviderName => "EventLog";

        protected override string EventLocation => "System";

        public override string EventType => "OsBootInfo";

        /// <summary>
        /// Post-increment counter used in the ItemId built by SummarizeResult, for example
        /// "OsBootInfo_0" on the first read.
        /// </summary>
        public override int EventIndex => _bootInfoIndex++;

        public override DateTime CollectedFromTime => _collectedFromTime;

        public override bool IsValid(EventRecord? eventRecord)
        {
            return base.IsValid(eventRecord);
        }

        public override OsBootInfo? ParseEvent(EventRecord? eventRecord)
        {
            if (!IsValid(eventRecord))
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(
                    $"eventRecord is not valid, id : {eventRecord?.Id}");
                return null;
            }

            var eventTime = eventRecord!.TimeCreated.GetValueOrDefault().ToUniversalTime();
            // Equal or older records are skipped: with 08:00 stored, a record at 07:50 or 08:00
            // returns null, while one at 09:00 becomes the new start time.
            if (_startTime >= eventTime)
            {
                return null;
            }
            else
            {
                _startTime = eventTime;
                // Persisted before returning, so a later handler built on the same store starts
                // from this time.
                _dateTimePersistentStore.SetTimeInfo(LastStartTimeKeyString, _startTime);
                return GenerateOsBootInfo();
            }
        }

        public override void SummarizeResult(ref List<KeyValuePair<ItemId, (OsBootInfo, DateTimeOffset)>> result)
        {
            // A null list is replaced, so the caller's reference always ends up non-null.
            if (result == null) { result = new(); }
            // Nothing was parsed in this pass: report the stored boot time, if there is one,
            // stamped with the current UTC time.
            if (!result.Any())
            {
                var bootInfo = GenerateOsBootInfo();
                if (bootInfo != null)
                {
                    result.Add(new KeyValuePair<ItemId, (OsBootInfo, DateTimeOffset)>(
                        new ItemId($"{EventType}_{EventIndex}"), 
                        (bootInfo, DateTimeOffset.UtcNow)));
                }
            }
            else if(result.Count > 1)
            {
                // Several entries: keep only the last one in list order, replacing the caller's
                // list through ref.
                result = new() { result.Last() };
            }
        }
    }
}
