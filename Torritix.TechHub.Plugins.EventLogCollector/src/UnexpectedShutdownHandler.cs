/*
 * Turns Kernel-Power event 41 records from the System log into UnexpectedShutdownEvent messages.
 * The overridden EventId, ProviderName and EventLocation properties tell the base EventLogHandler
 * which records this handler covers. ParseEvent first checks the record with IsValid, then copies
 * its time and record id. It reads properties 0 to 13 by fixed position as numbers or booleans,
 * adds readable strings for the bugcheck and boot status codes, and finally classifies the
 * shutdown as a bugcheck, hard reset or random restart.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.EventLog.Common;
using Torritix.TechHub.Plugins.EventLog.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

// Event ID's and Description:
//
// Event ID              Description    Task Category       Source
// 41                    Error          Kernel-Power        Microsoft-Windows-Kernel-Power
// 1001                  Info                               Windows Error Reporting
//

internal class UnexpectedShutdownHandler : EventLogHandler<UnexpectedShutdownEvent>
{
    private readonly IDtpLog _log;
    /// <summary>
    /// Backing counter for EventIndex, which starts at 0 and is advanced by one on every read of
    /// that property.
    /// </summary>
    private int _unexpectedShutdownEventIndex;
    private readonly DateTime _collectedFromTime;

    public UnexpectedShutdownHandler(IDtpLog log, DateTime collectedFromTime)
    {
        _log = log;
        _collectedFromTime = collectedFromTime;
    }

    // As requested by #7534 & #7546
    protected override int[] EventId => new int[] { 41 }; // 1001 check moved to a new class.

    //xPath => Event => System => Provider => Name
    protected override string ProviderName => "Microsoft-Windows-Kernel-Power";

    // EventLocation: It parse for specific event record id based on all EventId which means, if list of eventId
    // available, then for that EventId specific RecordId only ... example For EventId 41 will have RecordId
    // which are part of above list.
    protected override string EventLocation => "System";

    public override string EventType => "UnexpectedShutdownEvent";

    /// <summary>
    /// Every read returns the current value and then increments it, so the first read gives 0 and
    /// the next gives 1; any extra read, even for logging, uses up an index.
    /// </summary>
    public override int EventIndex => _unexpectedShutdownEventIndex++;

    public override DateTime CollectedFromTime => _collectedFromTime;

    public override bool IsValid(EventRecord eventRecord)
    {
        // More than 13 properties are required because ParseEvent indexes up to Properties[13]; a
        // record with exactly 13 properties is rejected here instead of failing later with an
        // index error.
        return base.IsValid(eventRecord) && eventRecord.Properties.Count > 13;
    }

    public override UnexpectedShutdownEvent? ParseEvent(EventRecord eventRecord)
    {
        // Invalid records are logged and turned into null, so callers must skip null results.
        if (!IsValid(eventRecord))
        {
            _log.Error(ConstStr.EventFailureMessage, nameof(UnexpectedShutdownHandler), nameof(ParseEvent));
            _log.Debug(
                $"eventRecord is not valid, id : {eventRecord?.Id}",
                nameof(UnexpectedShutdownHandler),
                nameof(ParseEvent));
            return null;
        }

        _log.Trace(
            $"Get properties for {this} => {eventRecord.Properties.Count}",
            nameof(UnexpectedShutdownHandler), nameof(ParseEvent));

        // Universal time
        var eventTimeCreated = eventRecord.TimeCreated ?? default;

        // A missing TimeCreated falls back to default(DateTime) before the conversion to UTC.
        var unexpectedShutdownEvent = new UnexpectedShutdownEvent
        {
            EventTime = eventTimeCreated.ToUniversalTime().ToTimestamp(),
            OriginalRecordId = eventRecord.RecordId,
        };

        // The bias is the negated local UTC offset at the event's own moment, so daylight saving
        // at that time applies; UTC+2 gives 120 minutes and a bias of -120, and UTC-5 gives 300.
        unexpectedShutdownEvent.EventTimeBiasInMin = (-1) * Convert.ToInt32(TimeZoneInfo.Local.GetUtcOffset(eventTimeCreated).TotalMinutes);

        // From here on, each optional field is read from a fixed property position; text that
        // doesn't parse, or a null property, leaves the field null instead of zero.
        unexpectedShutdownEvent.SleepInProgress =
            uint.TryParse(eventRecord.Properties[5]?.Value?.ToString(), out var sleepInProgress)
                ? sleepInProgress
                : null;

        // Property 6 is read as a Windows file-time value; zero or unparsable text leaves
        // PowerButtonTimestamp null, and that matters at the end because a non-null value marks a
        // hard reset.
        unexpectedShutdownEvent.PowerButtonTimestamp =
            ulong.TryParse(
                eventRecord.Properties[6]?.Value?.ToString(),
                out var powerButtonTimestampRaw)
            ?
                // Universal time
                powerButtonTimestampRaw != 0
                    ? DateTime.FromFileTimeUtc((long)powerButtonTimestampRaw).ToTimestamp()
                    : null
            : null;

        unexpectedShutdownEvent.Checkpoint =
            uint.TryParse(eventRecord.Properties[8]?.Value?.ToString(), out var checkpoint)
                ? checkpoint
                : null;

        // bool.TryParse accepts only "True" or "False" text (case-insensitive), so a numeric 0 or
        // 1 here leaves the field null.
        unexpectedShutdownEvent.ConnectedStandbyInProgress =
            bool.TryParse(
                eventRecord.Properties[9]?.Value?.ToString(),
                out var connectedStandbyInProgress)
                ? connectedStandbyInProgress
                : null;

        unexpectedShutdownEvent.SystemSleepTransitionsToOn =
            uint.TryParse(
                eventRecord.Properties[10]?.Value?.ToString(),
                out
                    var systemSleepTransitionsToOn)
                ? systemSleepTransitionsToOn
                : null;

        unexpectedShutdownEvent.CsEntryScenarioInstanceId =
            uint.TryParse(
                eventRecord.Properties[11]?.Value?.ToString(),
                out
                    var csEntryScenarioInstanceId)
                ? csEntryScenarioInstanceId
                : null;

        unexpectedShutdownEvent.BugCheckInfoFromEfi =
            bool.TryParse(
                eventRecord.Properties[12]?.Value?.ToString(),
                out var bugCheckInfoFromEfi)
                ? bugCheckInfoFromEfi
                : null;

        unexpectedShutdownEvent.CheckpointStatus =
            uint.TryParse(
                eventRecord.Properties[13]?.Value?.ToString(),
                out var checkpointStatus)
                ? checkpointStatus
                : null;

        unexpectedShutdownEvent.Name = "Unexpected Shutdown Info";
        unexpectedShutdownEvent.Description = "Unexpected Shutdown Information";

        // Severity is set only when the record's level has an entry in SeverityLUT; otherwise the
        // message keeps its default.
        if (eventRecord.Level.HasValue)
        {
            if (SeverityLUT.TryGetValue(eventRecord.Level.Value, out var severity))
            {
                unexpectedShutdownEvent.Severity = severity;
            }
        }

        // The bugcheck code is read as decimal text and also stored as a readable string looked up
        // in BugCheckCodes.
        if (uint.TryParse(eventRecord.Properties[0]?.Value?.ToString(), out var bugcheckCode))
        {
            unexpectedShutdownEvent.BugcheckCode = bugcheckCode;
            unexpectedShutdownEvent.BugcheckCodeString = BugCheckCodes.GetErrorString(bugcheckCode);
        }

        // One out variable is reused for parameters 1 to 4; each is written as lowercase hex
        // padded to at least 8 digits, so 255 becomes "0x000000ff", and wider values keep all of
        // their digits.
        if (ulong.TryParse(eventRecord.Properties[1]?.Value?.ToString(), out var bugcheckParameterValue))
        {
            unexpectedShutdownEvent.BugcheckParameter1 = $"0x{bugcheckParameterValue:x8}";
        }

        if (ulong.TryParse(eventRecord.Properties[2]?.Value?.ToString(), out bugcheckParameterValue))
        {
            unexpectedShutdownEvent.BugcheckParameter2 = $"0x{bugcheckParameterValue:x8}";
        }

        if (ulong.TryParse(eventRecord.Properties[3]?.Value?.ToString(), out bugcheckParameterValue))
        {
            unexpectedShutdownEvent.BugcheckParameter3 = $"0x{bugcheckParameterValue:x8}";
        }

        if (ulong.TryParse(eventRecord.Properties[4]?.Value?.ToString(), out bugcheckParameterValue))
        {
            unexpectedShutdownEvent.BugcheckParameter4 = $"0x{bugcheckParameterValue:x8}";
        }

        // Boot status comes from property 7 and gets its readable string from NtStatusCodes.
        if (uint.TryParse(eventRecord.Properties[7]?.Value?.ToString(), out var bootStatus))
        {
            unexpectedShutdownEvent.BootAppStatus = bootStatus;
            unexpectedShutdownEvent.BootAppStatusString = NtStatusCodes.GetErrorString(bootStatus);
        }

        // A nonzero bugcheck code takes priority over the power button timestamp. A code of 0 or
        // an unparsed code falls through, so code 0 with a timestamp gives HardReset, and neither
        // one gives RandomRestart.
        if (unexpectedShutdownEvent.BugcheckCode != null && unexpectedShutdownEvent.BugcheckCode != 0)
        {
            unexpectedShutdownEvent.UnexpectedShutdownType = UnexpectedShutdownEvent.Types.ShutdownType.Bugcheck;
        }
        else if (unexpectedShutdownEvent.PowerButtonTimestamp != null)
        {
            unexpectedShutdownEvent.UnexpectedShutdownType = UnexpectedShutdownEvent.Types.ShutdownType.HardReset;
        }
        else
        {
            unexpectedShutdownEvent.UnexpectedShutdownType = UnexpectedShutdownEvent.Types.ShutdownType.RandomRestart;
        }

        return unexpectedShutdownEvent;
    }
}
