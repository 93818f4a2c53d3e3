/*
 * Turns a bug check report from the System log into a BsodEventList. ParseEvent logs and returns
 * null for records that IsValid rejects. Otherwise it splits the text of property 0 into a hex bug
 * check code and four hex parameters, then maps property 1 to the dump file path and property 2 to
 * the report id. The code is looked up in BugCheckCodes for its description, and Severity comes
 * from SeverityLUT when the record's level is known.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Diagnostics.Eventing.Reader;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Plugins.EventLog.Common;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Google.Protobuf.WellKnownTypes;

    /// <summary>
    /// Reads event 1001 from the WER system error reporting provider in the System log; no property
    /// count is checked beyond the base validation.
    /// </summary>
    internal class BsodEventListHandler : EventLogHandler<BsodEventList>
    {
        private readonly IDtpLog _log;
        private readonly DateTime _collectedFromTime;
        /// <summary>
        /// Counter read and advanced only through EventIndex, starting at 0 for each instance.
        /// </summary>
        private int _bsodEventListIndex;

        public BsodEventListHandler(IDtpLog log, DateTime collectedFromTime)
        {
            _log = log;
            _collectedFromTime = collectedFromTime;
        }

        /// <summary>
        /// A new array is built on each read.
        /// </summary>
        protected override int[] EventId => new[] { 1001 };

        protected override string ProviderName => "Microsoft-Windows-WER-SystemErrorReporting";

        protected override string EventLocation => "System";

        public override string EventType => "BugCheck";

        /// <summary>
        /// The getter advances the counter each time it is read.
        /// </summary>
        public override int EventIndex => _bsodEventListIndex++;

        public override DateTime CollectedFromTime => _collectedFromTime;

        public override BsodEventList ParseEvent(EventRecord eventRecord)
        {
            if (!IsValid(eventRecord))
            {
                _log.Error("Failure during the collection of Events from Windows Event Log.").Debug("eventRecord is not valid, id : " + eventRecord?.Id);

                return null;
            }

            // These zeros are what the result carries when property 0 is null or parsing stops
            // early; a code of 0 is still passed to BugCheckCodes.GetErrorString.
            uint bugCheckCode = 0;
            ulong bugCheckParam1 = 0;
            ulong bugCheckParam2 = 0;
            ulong bugCheckParam3 = 0;
            ulong bugCheckParam4 = 0;

            if (eventRecord.Properties[0] != null)
            {
                // Logged at Info level for every record that reaches this point.
                _log.Info($"{nameof(this.ParseEvent)} - Get {eventRecord.Properties.Count} properties from {nameof(EventRecord)}");

                var bugCheckStringRemoved = eventRecord.Properties[0].Value?.ToString();
                // Expects text like "0x0000003b (0x..., 0x..., 0x..., 0x...)". IndexOf returns -1
                // when " (" is missing, and Substring then throws outside the try, so the record
                // is dropped.
                var str = bugCheckStringRemoved?.Substring(0, bugCheckStringRemoved.IndexOf(" ("));

                // str is null only when the property's value text was null, which skips all
                // parsing.
                if (str != null)
                {
                    try
                    {
                        // Convert.ToUInt32 with base 16 accepts a leading "0x".
                        bugCheckCode = Convert.ToUInt32(str, 16);

                        // Skips past the first space plus the "(" to land on the first parameter;
                        // each later step skips one space after a comma.
                        bugCheckStringRemoved = bugCheckStringRemoved?.Substring(bugCheckStringRemoved.IndexOf(" ") + 2, bugCheckStringRemoved.Length - bugCheckStringRemoved.IndexOf(" ") - 2);
                        // For "0x0000003b (0x00000000c0000005, 0xfffff80000000000, 0x0, 0x0)", the
                        // code becomes 0x3b. The first space is at index 10, so the preceding
                        // step's +2 skips " (" and leaves "0x00000000c0000005, 0xfffff80000000000,
                        // 0x0, 0x0)". The text before the first comma then gives param1 =
                        // 0xC0000005.
                        str = bugCheckStringRemoved?.Substring(0, bugCheckStringRemoved.IndexOf(","));
                        if (str != null)
                        {
                            bugCheckParam1 = Convert.ToUInt64(str, 16);
                        }

                        // IndexOf(" ") now finds the space after the first comma, so +1 drops only
                        // that space and leaves "0xfffff80000000000, 0x0, 0x0)" in the example
                        // above.
                        bugCheckStringRemoved = bugCheckStringRemoved?.Substring(bugCheckStringRemoved.IndexOf(" ") + 1, bugCheckStringRemoved.Length - bugCheckStringRemoved.IndexOf(" ") - 1);
                        str = bugCheckStringRemoved?.Substring(0, bugCheckStringRemoved.IndexOf(","));
                        if (str != null)
                        {
                            bugCheckParam2 = Convert.ToUInt64(str, 16);
                        }

                        bugCheckStringRemoved = bugCheckStringRemoved?.Substring(bugCheckStringRemoved.IndexOf(" ") + 1, bugCheckStringRemoved.Length - bugCheckStringRemoved.IndexOf(" ") - 1);
                        str = bugCheckStringRemoved?.Substring(0, bugCheckStringRemoved.IndexOf(","));
                        if (str != null)
                        {
                            bugCheckParam3 = Convert.ToUInt64(str, 16);
                        }

                        bugCheckStringRemoved = bugCheckStringRemoved?.Substring(bugCheckStringRemoved.IndexOf(" ") + 1, bugCheckStringRemoved.Length - bugCheckStringRemoved.IndexOf(" ") - 1);
                        // The last parameter ends at ")" instead of ",".
                        str = bugCheckStringRemoved?.Substring(0, bugCheckStringRemoved.IndexOf(")"));
                        if (str != null)
                        {
                            // Any text after ")" is ignored.
                            bugCheckParam4 = Convert.ToUInt64(str, 16);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A parse failure keeps whatever was parsed so far; later parameters stay
                        // 0.
                        _log.Error(ex, "Failure during the collection of Events from Windows Event Log.").Debug("Unable to Parse the Bug Check Event in BSOD - ParseEvent");
                    }
                }
            }

            // The result is built even when parsing failed, and BugCheckString keeps the unparsed
            // text of property 0.
            var bsodEventList = new BsodEventList()
            {
                EventTime = Timestamp.FromDateTime(eventRecord.TimeCreated.GetValueOrDefault().ToUniversalTime()),
                BugCheckCode = bugCheckCode,
                OriginalRecordId = eventRecord.RecordId,
                BugCheckDescription = BugCheckCodes.GetErrorString(bugCheckCode),
                BugCheckParam1 = bugCheckParam1,
                BugCheckParam2 = bugCheckParam2,
                BugCheckParam3 = bugCheckParam3,
                BugCheckParam4 = bugCheckParam4,
                BugCheckString = eventRecord.Properties[0] != null ? eventRecord.Properties[0].Value.ToString() : null,
                BugCheckReportID = eventRecord.Properties[2] != null ? eventRecord.Properties[2].Value.ToString() : null,
                DumpFilePath = eventRecord.Properties[1] != null ? eventRecord.Properties[1].Value.ToString() : null,
            };

            // Severity is set only when the level is present and found in SeverityLUT.
            if (eventRecord.Level.HasValue && SeverityLUT.TryGetValue(eventRecord.Level.Value, out var severity))
            {
                bsodEventList.Severity = severity;
            }

            return bsodEventList;
        }
    }
}
