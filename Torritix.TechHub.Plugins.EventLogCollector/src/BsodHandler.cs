/*
 * Turns bug-check reports (event 1001 from the WER system error reporting provider in the System
 * log) into BsodEvent records. The overridden properties name that event id, provider and log.
 * ParseEvent splits the first event property into a hex bug-check code and four hex parameters. It
 * takes the dump path and report id from the second and third properties and maps the event level
 * to a severity. Events are numbered from a counter kept per instance.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.EventLog.Common;
using Google.Protobuf.WellKnownTypes;
using IDtpLog = Torritix.TechHub.Sdk.Common.Utilities.Logging.IDtpLog;

namespace Torritix.TechHub.Plugins {
    internal class BsodHandler: EventLogHandler<BsodEvent> {

        private readonly IDtpLog _log;
        /// <summary>
        /// Starts at 0 and is advanced by every read of EventIndex, so the first event gets 0, the
        /// next 1, and so on.
        /// </summary>
        private int _bsodEventIndex;
        private readonly DateTime _collectedFromTime;

        public BsodHandler(IDtpLog log, DateTime collectedFromTime) {
            _log = log;
            _collectedFromTime = collectedFromTime;
        }

        protected override int[] EventId => new int[] { 1001 };

        protected override string ProviderName => "Microsoft-Windows-WER-SystemErrorReporting";

        protected override string EventLocation => "System";

        public override string EventType => "BsodEvent";

        /// <summary>
        /// Post-increment returns the current value and then advances it, so reading the property
        /// twice for one event skips a number.
        /// </summary>
        public override int EventIndex => _bsodEventIndex++;

        public override DateTime CollectedFromTime => _collectedFromTime;
        public override BsodEvent ParseEvent(System.Diagnostics.Eventing.Reader.EventRecord eventRecord)
        {
            // An invalid record yields null instead of a BsodEvent; the id in the debug message is
            // null-guarded because the record itself may be null.
            if(!this.IsValid(eventRecord))
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.").Debug($"eventRecord is not valid, id : {eventRecord?.Id}");
                return null;
            }
            // Zero is the fallback for the code and each parameter that can't be read, so a partly
            // parsed string keeps the values parsed before the failure.
            uint bugCheckCode = 0;
            ulong bugCheckParam1= 0;
            ulong bugCheckParam2 = 0;
            ulong bugCheckParam3= 0;
            ulong bugCheckParam4= 0;
            if (eventRecord.Properties[0] != null)
            {
                _log.Info($"ParseEvent - Get {eventRecord.Properties.Count} properties from {nameof(EventRecord)}");

                string bugCheckInformation = eventRecord.Properties[0].Value?.ToString();
                //Event properties are: <BugcheckCode in Hex> (<param 1>, <param 2>, <param 3>, <param 4>)

                string parsedValue = bugCheckInformation?.Substring(0, bugCheckInformation.IndexOf(" ("));
                if (parsedValue != null)
                {
                    try
                    {
                        // Base-16 conversion accepts a leading "0x". Worked trace for "0x9f (0x3,
                        // 0x10, 0x0, 0x0)": the text before " (" is "0x9f", giving 159.
                        bugCheckCode = Convert.ToUInt32(parsedValue, 16);
                        // Skips the first space and the "(" after it, which leaves "0x3, 0x10,
                        // 0x0, 0x0)" in the trace; the text up to its first comma, "0x3", is
                        // parameter 1.
                        bugCheckInformation = bugCheckInformation?.Substring(bugCheckInformation.IndexOf(" ") + 2, bugCheckInformation.Length - (bugCheckInformation.IndexOf(" ") + 2)); //BugCheck parameters should be here
                                                                                                                                                                                           //parameter 1:
                        parsedValue = bugCheckInformation?.Substring(0, bugCheckInformation.IndexOf(","));
                        if (parsedValue != null)
                        {
                            bugCheckParam1 = Convert.ToUInt64(parsedValue, 16);
                        }
                        //parameter 2:
                        bugCheckInformation = bugCheckInformation?.Substring(bugCheckInformation.IndexOf(" ") + 1, bugCheckInformation.Length - (bugCheckInformation.IndexOf(" ") + 1)); //BugCheck parameters should be here
                        // Each later step drops everything through the next space, so "0x10, 0x0,
                        // 0x0)" gives "0x10" (16) and then "0x0, 0x0)" gives "0x0"; this relies on
                        // exactly one space after each comma.
                        parsedValue = bugCheckInformation?.Substring(0, bugCheckInformation.IndexOf(","));
                        if (parsedValue != null)
                        {
                            bugCheckParam2 = Convert.ToUInt64(parsedValue, 16);
                        }
                        //Parameter 3:
                        bugCheckInformation = bugCheckInformation?.Substring(bugCheckInformation.IndexOf(" ") + 1, bugCheckInformation.Length - (bugCheckInformation.IndexOf(" ") + 1)); //BugCheck parameters should be here
                        parsedValue = bugCheckInformation?.Substring(0, bugCheckInformation.IndexOf(","));
                        if (parsedValue != null)
                        {
                            bugCheckParam3 = Convert.ToUInt64(parsedValue, 16);
                        }
                        //Parameter 4:
                        bugCheckInformation = bugCheckInformation?.Substring(bugCheckInformation.IndexOf(" ") + 1, bugCheckInformation.Length - (bugCheckInformation.IndexOf(" ") + 1)); //BugCheck parameters should be here
                        // The last parameter ends at ")" rather than at a comma, so "0x0)" gives
                        // "0x0".
                        parsedValue = bugCheckInformation?.Substring(0, bugCheckInformation.IndexOf(")"));
                        if (parsedValue != null)
                        {
                            bugCheckParam4 = Convert.ToUInt64(parsedValue, 16);
                        }
                    }
                    catch
                    {
                        // A bad hex value stops parsing here, and the event is still built with
                        // whatever was parsed so far and zeros for the rest.
                        _log.Error("Failure during the collection of Events from Windows Event Log.").Debug($"Unable to Parse the Bug Check Event in BSOD - {nameof(ParseEvent)}");
                    }
                }
            }

            // A missing creation time becomes DateTime.MinValue converted to UTC. The description
            // is looked up from the numeric code, so an unparsed string is described as code 0.
            BsodEvent bsodEvent = new BsodEvent() {
                BugCheckTime = Timestamp.FromDateTime(eventRecord.TimeCreated!.GetValueOrDefault().ToUniversalTime()),
                BugCheckCode = bugCheckCode,
                OriginalRecordId = eventRecord.RecordId,
                BugCheckDescription = BugCheckCodes.GetErrorString(bugCheckCode),
                BugCheckParam1 = bugCheckParam1,
                BugCheckParam2 = bugCheckParam2,
                BugCheckParam3 = bugCheckParam3,
                BugCheckParam4 = bugCheckParam4,
                BugCheckString = eventRecord.Properties[0] != null ? eventRecord.Properties[0].Value.ToString() : null,
                BugCheckReportID = eventRecord.Properties[2] != null ? eventRecord.Properties[2].Value.ToString() : null,
                DumpFilePath = eventRecord.Properties[1] != null ? eventRecord.Properties[1].Value.ToString() : null
            };

            // Severity stays unset when the record has no level or the level has no entry in
            // SeverityLUT.
            if (eventRecord.Level != null)
            {
                if (SeverityLUT.TryGetValue(eventRecord.Level.Value,out var severity))
                  bsodEvent.Severity = severity;
            }
            return bsodEvent;
        }

    }
}
