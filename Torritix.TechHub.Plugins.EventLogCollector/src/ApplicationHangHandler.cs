/*
 * Turns an "Application Hang" record from the Windows event log into an ApplicationHangEvent.
 * ParseEvent checks the record with IsValid and logs and returns null if it fails. It then reads
 * file version info for the application path in property 5 from the local disk and copies the
 * other properties by position into the result. Errors from reading version info are logged and
 * leave the version fields unset, and the index counter belongs to each handler instance.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.Eventing.Reader;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Plugins.EventLog.Utilities;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Google.Protobuf.WellKnownTypes;

    /// <summary>
    /// Reads event 1002 from the "Application Hang" provider in the Application log.
    /// </summary>
    internal class ApplicationHangHandler : EventLogHandler<ApplicationHangEvent>
    {
        private readonly IDtpLog _log;
        private readonly DateTime _collectedFromTime;
        /// <summary>
        /// Counter behind EventIndex; it starts at 0 and is never reset within an instance.
        /// </summary>
        private int _applicationHangEventIndex;

        public ApplicationHangHandler(IDtpLog log, DateTime collectedFromTime)
        {
            _log = log;
            _collectedFromTime = collectedFromTime;
        }

        protected override int[] EventId => new[] { 1002 };

        protected override string ProviderName => "Application Hang";

        protected override string EventLocation => "Application";

        public override string EventType => "ApplicationHangEvent";

        /// <summary>
        /// Post-increment returns the current value and then advances, so reads yield 0, 1, 2 and
        /// so on, and any read, even one made for logging, uses up an id.
        /// </summary>
        public override int EventIndex => _applicationHangEventIndex++;

        /// <summary>
        /// Returns the time passed to the constructor unchanged.
        /// </summary>
        public override DateTime CollectedFromTime => _collectedFromTime;

        /// <summary>
        /// Count &gt; 8 means at least nine properties, which matches index 8, the highest index
        /// ParseEvent reads.
        /// </summary>
        public override bool IsValid(EventRecord eventRecord)
            => base.IsValid(eventRecord) && eventRecord.Properties.Count > 8;

        public override ApplicationHangEvent ParseEvent(EventRecord eventRecord)
        {
            if (!IsValid(eventRecord))
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.")
                    .Debug("eventRecord is not valid, id : " + eventRecord?.Id);

                return null;
            }

            _log.Trace($"Get properties for {this} => {eventRecord.Properties.Count}");

            // The path is read once and used both for the version lookup and for ApplicationPath.
            var applicationPath = eventRecord.Properties[5]?.Value?.ToString();
            FileVersionInfo faultingAppFileVersionInfo = null;

            try
            {
                // An empty path skips the lookup and leaves every version field null.
                if (!string.IsNullOrWhiteSpace(applicationPath))
                {
                    faultingAppFileVersionInfo = FileVersionInfo.GetVersionInfo(applicationPath);
                }
            }
            catch (Exception ex)
            {
                _log.Error("failed to read file version of the faulting application").Debug(ex);
            }

            // Runs even when the path is empty or the lookup above failed; any problem comes back
            // in strException rather than as an exception.
            var (productVersion, strException) = FileVersionInfoHelper.GetProductVersion(applicationPath);

            if (!String.IsNullOrEmpty(strException))
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.").Debug("ParseEvent: " + strException);
            }

            ulong startTime = 0;
            // A record without TimeCreated falls back to DateTime.MinValue, so EventTime gets a
            // year-one value rather than being left null.
            var hangEvent = new ApplicationHangEvent
            {
                EventTime = Timestamp.FromDateTime(
                    eventRecord.TimeCreated.GetValueOrDefault().ToUniversalTime()),
                OriginalRecordId = eventRecord.RecordId,
            };

            hangEvent.Name = eventRecord.Properties[0]?.Value?.ToString();
            hangEvent.AppVersion = eventRecord.Properties[1]?.Value?.ToString();
            // ProcessId and TerminationTime are copied as the property text without any
            // conversion.
            hangEvent.ProcessId = eventRecord.Properties[2]?.Value?.ToString();
            // Property 3 is a decimal FILETIME; when it is missing or unparsable StartTime stays
            // null.
            hangEvent.StartTime = eventRecord.Properties[3]?.Value is { } startValue && Parser.TryParseDecimalToUlong(startValue.ToString(), out startTime)
                ? Timestamp.FromDateTime(DateTime.FromFileTimeUtc((long)startTime))
                : null;
            hangEvent.TerminationTime = eventRecord.Properties[4]?.Value?.ToString();
            hangEvent.ApplicationPath = applicationPath;
            hangEvent.ReportId = eventRecord.Properties[6]?.Value?.ToString();
            hangEvent.FaultingPackageName = eventRecord.Properties[7]?.Value?.ToString();
            hangEvent.FaultingPackageRelativeId = eventRecord.Properties[8]?.Value?.ToString();
            // These use ?. because faultingAppFileVersionInfo stays null when the path is empty or
            // the lookup threw.
            hangEvent.FaultingProcessVersion = faultingAppFileVersionInfo?.FileVersion;
            hangEvent.FaultingProcessDescription = faultingAppFileVersionInfo?.FileDescription;
            hangEvent.FaultingProcessProductName = faultingAppFileVersionInfo?.ProductName;
            hangEvent.FaultingProcessProductVersion = productVersion;

            // When the record has no level, or its level is not in SeverityLUT, Severity is left
            // at its default.
            if (eventRecord.Level.HasValue && SeverityLUT.TryGetValue(eventRecord.Level.Value, out var severity))
            {
                hangEvent.Severity = severity;
            }

            return hangEvent;
        }
    }
}
