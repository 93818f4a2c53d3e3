/*
 * Turns Windows Diagnostics-Performance operational log records for boot, shutdown and slow-down
 * events into DiagnosticPerformanceEvent messages. The handler supplies the event IDs, provider
 * and log path, and the EventLogHandler base turns these into a query. ParseEvent validates each
 * record and then picks a filler by event ID. Every filler first runs BasicFiller.Filler for the
 * fields all records share, then checks the record's exact property count, and only when it
 * matches does it read fields from fixed property positions. A count mismatch still returns the
 * partly filled event rather than null.
 */
using System.Diagnostics.Eventing.Reader;
using Torritix.TechHub.Datatypes;
using Google.Protobuf.WellKnownTypes;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// The time passed in at construction is stored as is and exposed through CollectedFromTime;
    /// nothing in this class filters records on it.
    /// </summary>
    public class DiagnosticPerformanceHandler : EventLogHandler<DiagnosticPerformanceEvent>
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Each ID here has to appear both in the EventId array and in the ParseEvent switch: an ID
        /// missing from EventId fails IsValid, and one missing from the switch falls to the default
        /// branch and yields null.
        /// </summary>
        private static class DiagnosticPerformanceEventId
        {
            public const int WindowsStartUp = 100;
            public const int AppSlowDownStartUp = 101;
            public const int DriverSlowDownStartUp = 102;
            public const int ServiceSlowDownStartUp = 103;
            public const int AppMachinePolicySlowDownStartUp = 107;
            public const int AppPolicySlowDownStartUp = 108;
            public const int DeviceInitializationSlowDownStartUp = 109;
            public const int SessionInitializationSlowDownStartUp = 110;
            public const int WindowsShutDown = 200;
            public const int ServiceDelayShutDown = 203;
        }
        /// <summary>
        /// Counter behind EventIndex; starts at 0 and advances on every read of that property.
        /// </summary>
        private int _diagnosticPerformanceEventIndex;
        private readonly DateTime _collectedFromTime;

        public DiagnosticPerformanceHandler(IDtpLog log, DateTime collectedFromTime)
        {
            _log = log;
            _collectedFromTime = collectedFromTime;
        }

        /// <summary>
        /// A fresh array is built on each read; the base class joins it into the EventID condition
        /// of the query and searches it in IsValid.
        /// </summary>
        protected override int[] EventId { get => new[]
        {
            DiagnosticPerformanceEventId.WindowsStartUp,
            DiagnosticPerformanceEventId.AppSlowDownStartUp,
            DiagnosticPerformanceEventId.DriverSlowDownStartUp,
            DiagnosticPerformanceEventId.ServiceSlowDownStartUp,
            DiagnosticPerformanceEventId.AppMachinePolicySlowDownStartUp,
            DiagnosticPerformanceEventId.AppPolicySlowDownStartUp,
            DiagnosticPerformanceEventId.DeviceInitializationSlowDownStartUp,
            DiagnosticPerformanceEventId.SessionInitializationSlowDownStartUp,
            DiagnosticPerformanceEventId.WindowsShutDown,
            DiagnosticPerformanceEventId.ServiceDelayShutDown
        };}
        protected override string ProviderName => "Microsoft-Windows-Diagnostics-Performance";
        /// <summary>
        /// Channel path used in the query XML when GetSearchQuery is given no file name.
        /// </summary>
        protected override string EventLocation => "Microsoft-Windows-Diagnostics-Performance/Operational";
        public override string EventType => "DiagnosticPerformanceEvent";
        /// <summary>
        /// Post-increment: the first read returns 0, the next 1, and so on, so any read of this
        /// property consumes a number.
        /// </summary>
        public override int EventIndex => _diagnosticPerformanceEventIndex++;

        public override DateTime CollectedFromTime => _collectedFromTime;

        /// <summary>
        /// Returns null for records that fail IsValid (a null record, an ID outside EventId, or
        /// another provider) and for IDs with no case; otherwise a new filler, built with the
        /// event's fixed description text, parses the record.
        /// </summary>
        public override DiagnosticPerformanceEvent? ParseEvent(EventRecord? eventRecord)
        {
            if(!IsValid(eventRecord))
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.")
                    .Debug($"eventRecord is not valid, id : {eventRecord?.Id}");
                return null;
            }
            // IDs share fillers by property layout: 101, 102, 103, 109 and 203 use the 15-property
            // reader, 107, 108 and 110 use the 5-property one, and 100 and 200 each have their
            // own. The message string only sets EventDescription.
            switch (eventRecord!.Id)
            {
                case DiagnosticPerformanceEventId.WindowsStartUp:
                    return new EventID_100_Filler("Windows has started up.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.AppSlowDownStartUp:
                    return new EventID_101_102_103_109_203_Filler("This application took longer than usual to start up, resulting in a performance degradation in the system startup process.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.DriverSlowDownStartUp:
                    return new EventID_101_102_103_109_203_Filler("This driver took longer to initialize, resulting in a performance degradation in the system startup process.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.ServiceSlowDownStartUp:
                    return new EventID_101_102_103_109_203_Filler("This startup service took longer than expected to start up, resulting in a performance degradation in the system startup process.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.AppMachinePolicySlowDownStartUp:
                    return new EventID_107_108_110_Filler("Application of machine policy caused a slow down in the system start up process", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.AppPolicySlowDownStartUp:
                    return new EventID_107_108_110_Filler("The application of user policy caused a slow down in the system startup process.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.DeviceInitializationSlowDownStartUp:
                    return new EventID_101_102_103_109_203_Filler("This device took longer to initialize, resulting in a performance degradation in the system start up process.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.SessionInitializationSlowDownStartUp:
                    return new EventID_107_108_110_Filler("Session manager initialization caused a slow down in the startup process.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.WindowsShutDown:
                    return new EventID_200_Filler("Windows has shutdown.", _log).Filler(eventRecord);
                case DiagnosticPerformanceEventId.ServiceDelayShutDown:
                    return new EventID_101_102_103_109_203_Filler("This service caused a delay in the system shutdown process.", _log).Filler(eventRecord);
                default:
                    _log.Error("Failure during the collection of Events from Windows Event Log.")
                        .Debug($"Event ID is not valid for Diagnostic Performance: Item ID => {eventRecord.Id}");
                    break;
            }
            return null;
        }

        /// <summary>
        /// Common part of every filler: holds the description text and the log, and fills the
        /// fields that exist on every record regardless of ID.
        /// </summary>
        private class BasicFiller: DebugExProperty
        {
            private readonly string _message;
            protected IDtpLog _log;

            public BasicFiller(string message, IDtpLog log) : base(log)
            {
                _message = message;
                _log = log;
            }
            
            public virtual DiagnosticPerformanceEvent Filler(EventRecord eventRecord)
            {
                // A missing TimeCreated falls back to default(DateTime) through GetValueOrDefault,
                // so EventTime is always assigned.
                var diagnosticPerformanceEvent = new DiagnosticPerformanceEvent()
                {
                    EventTime = eventRecord.TimeCreated.GetValueOrDefault().ToUniversalTime().ToTimestamp(),
                    OriginalRecordId = eventRecord.RecordId,
                    EventID = eventRecord.Id,
                    EventDescription = _message
                };
                // Get the enum by hashmap
                if (eventRecord.Level.HasValue && SeverityLUT.TryGetValue(eventRecord.Level.Value, out var level))
                {
                    // Level bytes 0 to 5 map through SeverityLUT; a null Level or any other byte
                    // leaves Severity unassigned.
                    diagnosticPerformanceEvent.Severity = level;
                }
                // The property count is traced here, before the subclass compares it with its
                // expected size.
                _log.Trace($"Event ID: {diagnosticPerformanceEvent.EventID}, size of properties : {eventRecord.Properties.Count}");
                _log.Trace($"	 TimeCreated: 	 {diagnosticPerformanceEvent.EventTime}");
                _log.Trace($"	 Message: 	 {diagnosticPerformanceEvent.EventDescription}");
                return diagnosticPerformanceEvent;
            }

            /// <summary>
            /// Copies input to output and reports whether it is non-null; with the ?. chains the
            /// callers pass in, a missing property value gives null and false, so the matching
            /// field is left unset.
            /// </summary>
            protected static bool GetPropertiesContext<T>(T input, out T output)
            {
                output = input;
                return output != null;
            }
        }
        
        private sealed class EventID_100_Filler: BasicFiller
        {
            /// <summary>
            /// Exact property count expected for event 100; the reads below go up to position 25,
            /// and this check keeps them in range.
            /// </summary>
            private const int EventPropertySize = 44;

            public EventID_100_Filler(string message, IDtpLog log) : base(message, log)
            {}

            public override DiagnosticPerformanceEvent Filler(EventRecord eventRecord)
            {
                var diagnosticPerformanceEvent = base.Filler(eventRecord);
                // The test is for equality, so a record with more properties than expected is
                // rejected as well as a shorter one.
                if (eventRecord.Properties.Count != EventPropertySize)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.")
                        .Debug($"The size of properties of Event Record is not as expected({EventPropertySize}): actual{eventRecord.Properties.Count}");
                    return diagnosticPerformanceEvent;
                }
        
                // Position 1 holds the start time as text; Convert.ToDateTime parses it with the
                // current culture and throws FormatException on text it cannot parse, and nothing
                // here catches that.
                if (GetPropertiesContext(eventRecord.Properties[1]?.Value?.ToString(), out var incidentTime))
                {
                    diagnosticPerformanceEvent.StartTime = Convert.ToDateTime(incidentTime).ToUniversalTime().ToTimestamp();
                }

                if (GetPropertiesContext(eventRecord.Properties[5]?.Value?.ToString(), out var durationInMs))
                {
                    // Convert.ToUInt64 throws on non-numeric, negative or too-large text, and such
                    // an exception leaves both this method and ParseEvent.
                    diagnosticPerformanceEvent.DurationInMs = Convert.ToUInt64(durationInMs);
                }

                if (GetPropertiesContext(eventRecord.Properties[25]?.Value?.ToString(), out var isDegradation))
                    {
                        // The comparison ignores case, so "True" and "true" both give true and any
                        // other text gives false.
                        diagnosticPerformanceEvent.IsDegradation = isDegradation.Equals("True", StringComparison.OrdinalIgnoreCase);
                }
        
                _log.Debug($"	 IncidentTime: 	 {diagnosticPerformanceEvent.StartTime}");
                _log.Debug($"	 DurationInMs: 	 {diagnosticPerformanceEvent.DurationInMs}");
                _log.Debug($"	 IsDegradation: 	 {diagnosticPerformanceEvent.IsDegradation}");
        
                return diagnosticPerformanceEvent;
            }
        }
        
        /// <summary>
        /// Reader for the five-property layout of events 107, 108 and 110: start time at 0, name at
        /// 2, total time at 3 and degradation time at 4; position 1 is not read.
        /// </summary>
        private sealed class EventID_107_108_110_Filler : BasicFiller
        {
            private readonly int EventPropertySize = 5;

            public EventID_107_108_110_Filler(string message, IDtpLog log) : base(message, log)
            { }

            public override DiagnosticPerformanceEvent Filler(EventRecord eventRecord)
            {
                var diagnosticPerformanceEvent = base.Filler(eventRecord);
                // Any count other than 5 returns only the common fields filled by the base.
                if (eventRecord.Properties.Count != EventPropertySize)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.").Debug(
                        $"The size of properties of Event Record is not as expected({EventPropertySize}): actual{eventRecord.Properties.Count}");
                    return diagnosticPerformanceEvent;
                }
                if (GetPropertiesContext(eventRecord.Properties[0]?.Value?.ToString(), out var incidentTime))
                {
                    diagnosticPerformanceEvent.StartTime = Convert.ToDateTime(incidentTime).ToUniversalTime().ToTimestamp();
                }
                
                // Assigned directly from position 2, without the GetPropertiesContext check used
                // for the other fields.
                diagnosticPerformanceEvent.DiagnosticsName = eventRecord.Properties[2]?.Value?.ToString();
                if (GetPropertiesContext(eventRecord.Properties[3]?.Value?.ToString(), out var totalTimeInMs))
                {
                    diagnosticPerformanceEvent.TotalTimeInMs = Convert.ToUInt64(totalTimeInMs);
                }

                if (GetPropertiesContext(eventRecord.Properties[4]?.Value?.ToString(), out var degradationTimeInMs))
                {
                    diagnosticPerformanceEvent.DegradationTimeInMs = Convert.ToUInt64(degradationTimeInMs);
                }
                
                _log.Debug($"	 IncidentTime: 	 {diagnosticPerformanceEvent.StartTime}");
                _log.Debug($"	 Name: 	 {diagnosticPerformanceEvent.DiagnosticsName}");
                _log.Debug($"	 TotalTimeInMs: 	 {diagnosticPerformanceEvent.TotalTimeInMs}");
                _log.Debug($"	 DegradationTimeInMs: 	 {diagnosticPerformanceEvent.DegradationTimeInMs}");
                return diagnosticPerformanceEvent;
            }
        }
        
        /// <summary>
        /// Reader for the fifteen-property layout shared by events 101, 102, 103, 109 and 203:
        /// start time at 0, name at 2, friendly name at 4, version at 6, total time at 7 and
        /// degradation time at 8.
        /// </summary>
        private sealed class EventID_101_102_103_109_203_Filler : BasicFiller
        {
            private readonly int EventPropertySize = 15;
            public EventID_101_102_103_109_203_Filler(string message, IDtpLog log) : base(message, log)
            {
            }

            public override DiagnosticPerformanceEvent Filler(EventRecord eventRecord)
            {
                var diagnosticPerformanceEvent = base.Filler(eventRecord);
                if (eventRecord.Properties.Count != EventPropertySize)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.")
                        .Debug($"The size of properties of Event Record is not as expected({EventPropertySize}): actual{eventRecord.Properties.Count}");
                    return diagnosticPerformanceEvent;
                }

                if (GetPropertiesContext(eventRecord.Properties[0]?.Value?.ToString(), out var incidentTime))
                {
                    diagnosticPerformanceEvent.StartTime = Convert.ToDateTime(incidentTime).ToUniversalTime().ToTimestamp();
                }
                // Both names are assigned directly, unlike the version and timing fields below.
                diagnosticPerformanceEvent.DiagnosticsName = eventRecord.Properties[2]?.Value?.ToString();
                diagnosticPerformanceEvent.DiagnosticsFriendlyName = eventRecord.Properties[4]?.Value?.ToString();
                // Set only when the property value is present.
                if (GetPropertiesContext(eventRecord.Properties[6]?.Value?.ToString(), out var diagnosticsVersion))
                {
                    diagnosticPerformanceEvent.DiagnosticsVersion = diagnosticsVersion;
                }
                // Timings are parsed as unsigned 64-bit milliseconds; for example, the text "4500"
                // gives a TotalTimeInMs of 4500.
                if (GetPropertiesContext(eventRecord.Properties[7]?.Value?.ToString(), out var totalTimeInMs))
                {
                    diagnosticPerformanceEvent.TotalTimeInMs = Convert.ToUInt64(totalTimeInMs);
                }
        
                if (GetPropertiesContext(eventRecord.Properties[8]?.Value?.ToString(), out var degradationTimeInMs))
                {
                    diagnosticPerformanceEvent.DegradationTimeInMs = Convert.ToUInt64(degradationTimeInMs);
                }

                _log.Debug($"	 IncidentTime: 	 {diagnosticPerformanceEvent.StartTime}");
                _log.Debug($"	 Name: 	 {diagnosticPerformanceEvent.DiagnosticsName}");
                _log.Debug($"	 FriendlyName: 	 {diagnosticPerformanceEvent.DiagnosticsFriendlyName}");
                _log.Debug($"	 Version: 	 {diagnosticPerformanceEvent.DiagnosticsVersion}");
                _log.Debug($"	 TotalTimeInMs: 	 {diagnosticPerformanceEvent.TotalTimeInMs}");
                _log.Debug($"	 DegradationTimeInMs: 	 {diagnosticPerformanceEvent.DegradationTimeInMs}");
        
                return diagnosticPerformanceEvent;
            }
        }
        
        /// <summary>
        /// Reader for the seventeen properties of event 200: start time at 1, duration at 3 and the
        /// degradation flag at 15.
        /// </summary>
        private sealed class EventID_200_Filler: BasicFiller
        {
            private readonly int EventPropertySize = 17;

            public EventID_200_Filler(string message, IDtpLog log) : base(message, log)
            {
            }

            public override DiagnosticPerformanceEvent Filler(EventRecord eventRecord)
            {
                var diagnosticPerformanceEvent = base.Filler(eventRecord);
                if (eventRecord.Properties.Count != EventPropertySize)
                {
                    _log.Error("Failure during the collection of Events from Windows Event Log.")
                        .Debug($"The size of properties of Event Record is not as expected({EventPropertySize}): actual{eventRecord.Properties.Count}");
                    return diagnosticPerformanceEvent;
                }

                if (GetPropertiesContext(eventRecord.Properties[1]?.Value?.ToString(), out var incidentTime))
                {
                    diagnosticPerformanceEvent.StartTime = Convert.ToDateTime(incidentTime).ToUniversalTime().ToTimestamp();
                }
                
                if (GetPropertiesContext(eventRecord.Properties[3]?.Value?.ToString(), out var durationInMs))
                {
                    diagnosticPerformanceEvent.DurationInMs = Convert.ToUInt64(durationInMs);
                }
                
                if (GetPropertiesContext(eventRecord.Properties[15]?.Value?.ToString(), out var isDegradation))
                {
                    // Unlike the event 100 reader, this comparison is ordinal and case-sensitive:
                    // only "True" gives true, so "true" gives false.
                    diagnosticPerformanceEvent.IsDegradation = isDegradation.Equals("True");
                }
        
                _log.Debug($"	 IncidentTime: 	 {diagnosticPerformanceEvent.StartTime}");
                _log.Debug($"	 DurationInMs: 	 {diagnosticPerformanceEvent.DurationInMs}");
                _log.Debug($"	 IsDegradation: 	 {diagnosticPerformanceEvent.IsDegradation}");
        
                return diagnosticPerformanceEvent;
            }
        }
    }
}
