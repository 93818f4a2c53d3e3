/*
 * Turns Windows Error Reporting event 1001 records from the Application log into WERBsodEvent
 * messages. The extra query clause narrows the selection to records with a 'BlueScreen' data
 * value. IsValid keeps only records with at least 23 properties whose property 16 mentions
 * "ReportArchive". ParseEvent copies positions 0 to 22 mostly as raw text. It also decodes the
 * bugcheck code as hex to look up a description and splits property 15 into a list of attached
 * files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using System.Linq;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.EventLog.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

// Event ID's and Description:
//
// Event ID              Description    Task Category       Source
// 1001                  Info                               Windows Error Reporting
//

internal class WERBsodEventHandler : EventLogHandler<WERBsodEvent>
{
    private readonly IDtpLog _log;
    /// <summary>
    /// Backing counter for EventIndex; every read of that property returns the current value and
    /// then advances it.
    /// </summary>
    private int _WERBsodEventIndex;
    private readonly DateTime _collectedFromTime;

    public WERBsodEventHandler(IDtpLog log, DateTime collectedFromTime)
    {
        _log = log;
        _collectedFromTime = collectedFromTime;
    }

    // WER-SystemErrorReporting: Windows Error Reporting is handling a Bluescreen analysis. There will be an attached ReportArchive
    // Source: https://learn.microsoft.com/en-us/previous-versions/windows/it-pro/windows-server-2008-r2-and-2008/cc730714(v=ws.11)?redirectedfrom=MSDN

    // As requested by #7755
    protected override string EventLocation => "Application";

    // As requested by #7755
    protected override string ProviderName => "Windows Error Reporting";

    // As requested by #7755
    protected override int[] EventId => new int[] { 1001 };

    // As requested by #7755
    protected override string EventExtendedQueryString => " and *[EventData[Data='BlueScreen']]";

    public override string EventType => "WERBsodEvent";

    public override int EventIndex => _WERBsodEventIndex++;

    public override DateTime CollectedFromTime => _collectedFromTime;

    public override bool IsValid(EventRecord eventRecord)
    {
        // The count check covers ParseEvent's highest index, 22. The "== true" comparison makes a
        // null property 16 count as invalid instead of throwing.
        return base.IsValid(eventRecord) && eventRecord.Properties.Count > 22 &&
               eventRecord.Properties[16]?.Value?.ToString()
                   .Contains("ReportArchive", StringComparison.OrdinalIgnoreCase) == true;
    }

    public override WERBsodEvent? ParseEvent(EventRecord eventRecord)
    {
        // Unlike the other handlers, invalid records are dropped here without any log entry.
        if (!IsValid(eventRecord))
        {
            return null;
        }

        IList<EventProperty> eventProperties = eventRecord.Properties;

        // A missing TimeCreated becomes default(DateTime) through GetValueOrDefault before the
        // conversion to UTC.
        var bsodEvent = new WERBsodEvent
        {
            EventTime = eventRecord.TimeCreated.GetValueOrDefault().ToUniversalTime().ToTimestamp(),
        };

        // Unlike the other handlers, an unmapped or missing level is set explicitly to LogAlways, the
        // enum's zero value, as the severity enum has no unknown member.
        bsodEvent.Severity = eventRecord.Level is not null && SeverityLUT.TryGetValue(eventRecord.Level.Value, out var severity)
            ? severity
            : EventSeverityLevel.LogAlways;

        bsodEvent.OriginalRecordId = eventRecord.RecordId;

        // Positions map one-to-one onto fields as text; property 15 is skipped here and handled by
        // GetAttachedFiles below.
        bsodEvent.FaultBucket = eventProperties[0]?.Value?.ToString();
        bsodEvent.BucketType = eventProperties[1]?.Value?.ToString();
        bsodEvent.EventName = eventProperties[2]?.Value?.ToString();
        bsodEvent.Response = eventProperties[3]?.Value?.ToString();
        bsodEvent.CabId = eventProperties[4]?.Value?.ToString();
        bsodEvent.BugCheckCode = eventProperties[5]?.Value?.ToString();
        bsodEvent.BugCheckParam1 = eventProperties[6]?.Value?.ToString();
        bsodEvent.BugCheckParam2 = eventProperties[7]?.Value?.ToString();
        bsodEvent.BugCheckParam3 = eventProperties[8]?.Value?.ToString();
        bsodEvent.BugCheckParam4 = eventProperties[9]?.Value?.ToString();
        bsodEvent.OSVersion = eventProperties[10]?.Value?.ToString();
        bsodEvent.ServicePack = eventProperties[11]?.Value?.ToString();
        bsodEvent.Product = eventProperties[12]?.Value?.ToString();
        bsodEvent.P9 = eventProperties[13]?.Value?.ToString();
        bsodEvent.P10 = eventProperties[14]?.Value?.ToString();

        bsodEvent.AttachedFilesLocation = eventProperties[16]?.Value?.ToString();

        bsodEvent.AnalysisSymbol = eventProperties[17]?.Value?.ToString();
        bsodEvent.RecheckingForSolution = eventProperties[18]?.Value?.ToString();
        bsodEvent.ReportId = eventProperties[19]?.Value?.ToString();
        bsodEvent.ReportStatus = eventProperties[20]?.Value?.ToString();
        bsodEvent.HashedBucket = eventProperties[21]?.Value?.ToString();
        bsodEvent.CabGuid = eventProperties[22]?.Value?.ToString();

        // The code text from property 5 is parsed as bare hexadecimal digits with the invariant
        // culture, so "1e" gives 30, which is then looked up in BugCheckCodes; an empty code
        // leaves the description null.
        bsodEvent.BugCheckDescription = string.IsNullOrEmpty(bsodEvent.BugCheckCode) ? null : BugCheckCodes.GetErrorString(uint.Parse(eventProperties[5]?.Value?.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture));

        // A null result means no files, and in that case nothing is added to the repeated field.
        var attachedFiles = GetAttachedFiles(eventProperties[15]);
        if (attachedFiles != null)
        {
            bsodEvent.AttachedFiles.Add(attachedFiles);
        }

        return bsodEvent;
    }

    /// <summary>
    /// Splits the property text into non-empty lines. Because "\r\n" is listed first it counts as a
    /// single break, so "a.txt\r\nb.txt\n" yields "a.txt" and "b.txt". Empty text returns null, and
    /// an exception is logged and also turns into null.
    /// </summary>
    private IEnumerable<string>? GetAttachedFiles(EventProperty eventProperty)
    {
        try
        {
            var attachedFilesRaw = eventProperty?.Value?.ToString();
            return string.IsNullOrEmpty(attachedFilesRaw) ? null : attachedFilesRaw.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries).Select(attachedFile => attachedFile);
        }
        catch (Exception ex)
        {
            _log.Error(ex, "GetAttachedFiles: Getting attached files failed", nameof(WERBsodEventHandler), nameof(GetAttachedFiles));
        }

        return null;
    }
}
