/*
 * Turns Windows Application-log records from the "Application Error" provider with event ID 1000
 * into ApplicationCrashEvent messages. The base EventLogHandler builds the query from these
 * settings, and EventLogGetter reads the matching records, calls ParseEvent on each, and names
 * each result with EventType and the next EventIndex. ParseEvent first re-runs IsValid and then
 * maps fixed property positions 0 to 14 onto fields. It converts hex and file-time values into
 * timestamps, and adds version data read from the files of the faulting process and module on
 * disk. If a file lookup fails, the error is logged and the remaining version fields stay unset,
 * but the event is still returned.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.Eventing.Reader;
    using System.Globalization;
    using System.IO;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Plugins.EventLog.Common;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Google.Protobuf.WellKnownTypes;

    internal class ApplicationCrashHandler : EventLogHandler<ApplicationCrashEvent>
    {
        private readonly IDtpLog _log;
        private readonly DateTime _collectedFromTime;
        /// <summary>
        /// Counter behind EventIndex. It starts at zero and belongs to this handler instance, so
        /// numbering carries on across every collection that uses the same handler.
        /// </summary>
        private int _applicationCrashEventIndex;

        public ApplicationCrashHandler(IDtpLog log, DateTime collectedFromTime)
        {
            _log = log;
            _collectedFromTime = collectedFromTime;
        }

        protected override int[] EventId => new[] { 1000 };

        protected override string ProviderName => "Application Error";

        protected override string EventLocation => "Application";

        public override string EventType => "ApplicationCrashEvent";

        /// <summary>
        /// Each read returns the current value and then increments it, so successive reads give 0,
        /// 1, 2. Any read, even one made only for logging, uses up a number.
        /// </summary>
        public override int EventIndex => _applicationCrashEventIndex++;

        public override DateTime CollectedFromTime => _collectedFromTime;

        protected static string BadModuleInfo => "bad_module_info";

        public override bool IsValid(EventRecord eventRecord)
        {
            // ParseEvent indexes properties 0 through 14, so a record needs at least 15 of them.
            // Records whose first property is the bad_module_info marker are rejected.
            if (base.IsValid(eventRecord) && eventRecord.Properties.Count > 14)
            {
                return eventRecord.Properties[0]?.Value?.ToString() != BadModuleInfo;
            }

            return false;
        }

        public override ApplicationCrashEvent ParseEvent(EventRecord eventRecord)
        {
            // ParseEvent is public and may be called without a prior IsValid check, so validity is
            // checked again here, and an invalid record yields null.
            if (!IsValid(eventRecord))
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.")
                    .Debug("eventRecord is not valid, id : " + eventRecord?.Id);

                return null;
            }

            _log.Trace($"Get properties for {this} => {eventRecord.Properties.Count}");

            // A missing creation time falls back to default(DateTime) instead of failing.
            var tCreated = eventRecord.TimeCreated ?? default;
            var appCrashEvent = new ApplicationCrashEvent
            {
                EventTime = Timestamp.FromDateTime(tCreated.ToUniversalTime()),
                OriginalRecordId = eventRecord.RecordId,
            };

            // The bias is the negated local UTC offset at the event's time. A zone at UTC+2 gives
            // -120, and one at UTC-5 gives 300.
            appCrashEvent.EventTimeBiasInMin = -1 * Convert.ToInt32(TimeZoneInfo.Local.GetUtcOffset(tCreated).TotalMinutes);

            appCrashEvent.Name = eventRecord.Properties[0]?.Value?.ToString();
            appCrashEvent.AppVersion = eventRecord.Properties[1]?.Value?.ToString();
            // Property 2 is parsed as an unsigned hex number and passed to
            // UnixTimestampToUtcDateTime; for example, "5f5e1000" parses to 1600000000. Text that
            // does not parse leaves AppTimeStamp null.
            appCrashEvent.AppTimeStamp = ulong.TryParse(eventRecord.Properties[2]?.Value?.ToString(), NumberStyles.HexNumber, null, out ulong timeStamp)
                ? Timestamp.FromDateTime(DateTimeExtensions.UnixTimestampToUtcDateTime(timeStamp))
                : null;
            appCrashEvent.ModuleName = eventRecord.Properties[3]?.Value?.ToString();
            appCrashEvent.ModuleVersion = eventRecord.Properties[4]?.Value?.ToString();
            // Same conversion for the module, reusing the timeStamp variable.
            appCrashEvent.ModuleTimeStamp = ulong.TryParse(eventRecord.Properties[5]?.Value?.ToString(), NumberStyles.HexNumber, null, out timeStamp)
                ? Timestamp.FromDateTime(DateTimeExtensions.UnixTimestampToUtcDateTime(timeStamp))
                : null;
            // Property 8 may arrive as a number. ToHex writes it in lowercase hexadecimal, so 4660
            // becomes "1234", while strings pass through unchanged.
            appCrashEvent.ProcessId = ToHex(eventRecord.Properties[8]?.Value);
            appCrashEvent.ReportId = eventRecord.Properties[12]?.Value?.ToString();
            appCrashEvent.PackageName = eventRecord.Properties[13]?.Value?.ToString();
            appCrashEvent.PackageAppId = eventRecord.Properties[14]?.Value?.ToString();

            // Property 9 goes through ToHex and is parsed back as a hex long holding a Windows
            // file time, so a numeric 4660 round-trips to 4660. If parsing fails, the value 0 (the
            // file-time epoch) is used, so AppStartTimeStamp is always set.
            var appStartTime = DateTime.FromFileTimeUtc(
                long.TryParse(ToHex(eventRecord.Properties[9]?.Value), NumberStyles.HexNumber, null, out long startFileTime) ? startFileTime : 0L);
            appCrashEvent.AppStartTimeStamp = Timestamp.FromDateTime(appStartTime.ToUniversalTime());

            // Severity stays unset when Level is absent or has no entry in SeverityLUT.
            if (eventRecord.Level.HasValue && SeverityLUT.TryGetValue(eventRecord.Level.Value, out var severity))
            {
                appCrashEvent.Severity = severity;
            }

            // 0xC0000005: Access violation
            var exceptionCode = eventRecord.Properties[6]?.Value?.ToString();
            if (!string.IsNullOrWhiteSpace(exceptionCode))
            {
                // AllowHexSpecifier reads the text as hex without a 0x prefix, so "c0000005"
                // becomes 3221225477. Text that is not hex throws here, and EventLogGetter then
                // logs the error and skips this record.
                appCrashEvent.ExceptionCode = uint.Parse(exceptionCode, NumberStyles.AllowHexSpecifier);

                // Get the appropriate string from the 'NtStatus Code' for this exceptionCode.
                appCrashEvent.ExceptionString = NtStatusCodes.GetErrorString(appCrashEvent.ExceptionCode.Value);
            }

            // offset information for faulting module
            var faultOffset = eventRecord.Properties[7]?.Value?.ToString();
            if (!string.IsNullOrWhiteSpace(faultOffset))
            {
                appCrashEvent.FaultOffset = faultOffset;
            }

            // process that caused the crash
            var faultingProcess = eventRecord.Properties[10]?.Value?.ToString();
            if (!string.IsNullOrWhiteSpace(faultingProcess))
            {
                appCrashEvent.FaultingProcessName = faultingProcess;
                // Property 10 is used as a path on this machine for both the icon lookup and the
                // version lookups below.
                appCrashEvent.Base64Icon = Utilities.IconUtil.GetIcon(faultingProcess, _log);

                // A missing or unreadable file is logged and leaves the remaining faulting-process
                // version fields unset, but the event is still returned.
                try
                {
                    var fileVersionInfo = FileVersionInfo.GetVersionInfo(faultingProcess);

                    appCrashEvent.FaultingProcessVersion = fileVersionInfo.FileVersion;
                    appCrashEvent.FaultingProcessDescription = fileVersionInfo.FileDescription;
                    appCrashEvent.FaultingProcessProductName = fileVersionInfo.ProductName;

                    var (productVersion, strException) = FileVersionInfoHelper.GetProductVersion(faultingProcess);
                    appCrashEvent.FaultingProcessProductVersion = productVersion;

                    // The helper reports its own failure as text instead of throwing. That text is
                    // logged, and whatever productVersion it returned is kept.
                    if (!String.IsNullOrEmpty(strException))
                    {
                        _log.Error("Failure during the collection of Events from Windows Event Log.").Debug("ParseEvent: " + strException);
                    }
                }
                catch (FileNotFoundException ex)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(ex, "Unable to locate file info for \"" + faultingProcess + "\"");
                }
                catch (Exception ex)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(ex, "While obtaining file info for \"" + faultingProcess + "\"");
                }
            }

            // module that caused the crash
            var faultingModule = eventRecord.Properties[11]?.Value?.ToString();
            if (!string.IsNullOrWhiteSpace(faultingModule))
            {
                appCrashEvent.FaultingModuleName = faultingModule;

                // Same enrichment as for the process, using property 11 as the module's path.
                try
                {
                    var fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(faultingModule);

                    appCrashEvent.FaultingModuleVersion = fileVersionInfo.FileVersion;
                    appCrashEvent.FaultingModuleDescription = fileVersionInfo.FileDescription;
                    appCrashEvent.FaultingModuleProductName = fileVersionInfo.ProductName;

                    var (productVersion, strException) = FileVersionInfoHelper.GetProductVersion(faultingModule);
                    appCrashEvent.FaultingModuleProductVersion = productVersion;

                    if (!String.IsNullOrEmpty(strException))
                    {
                        _log.Error("Failure during the collection of Events from Windows Event Log.").Debug("ParseEvent: " + strException);
                    }
                }
                catch (FileNotFoundException ex)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(ex, "Unable to locate file info for \"" + faultingModule + "\"");
                }
                catch (Exception ex)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(ex, "While obtaining file info for \"" + faultingModule + "\"");
                }
            }

            return appCrashEvent;

            // Strings and null are returned as they are. Any other value is converted to long and
            // written in lowercase base 16.
            string ToHex(object input)
            {
                if (input is string || input == null)
                {
                    return (string)input;
                }

                return Convert.ToString((long)Convert.ChangeType(input, typeof(long)), 16);
            }
        }
    }
}
