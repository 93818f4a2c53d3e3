/*
 * Converts WLAN AutoConfig event 8001 records from the WLAN Operational channel into
 * WiFiConnectEvent messages. Each message carries the event time in UTC, the record id, the SSID
 * from property 4, the local time-zone bias and a severity mapped from the record's level.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.EventLog.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

// Event ID's and Description:
//
// Event ID              Description    Task Category       Source
// 8001                  Info           8001                Microsoft-Windows-WLAN-AutoConfig
//

internal class WiFiConnectHandler : EventLogHandler<WiFiConnectEvent>
{
    private readonly IDtpLog _log;
    /// <summary>
    /// Backing counter for EventIndex; every read of that property returns the current value and
    /// then increments it.
    /// </summary>
    private int _wiFiConnectEventIndex;
    private readonly DateTime _collectedFromTime;

    public WiFiConnectHandler(IDtpLog log, DateTime collectedFromTime)
    {
        _log = log;
        _collectedFromTime = collectedFromTime;
    }

    // As requested by #8926
    protected override int[] EventId => new[] { 8001 };

    // As requested by #8926
    // xPath => Event => System => Provider => Name
    protected override string ProviderName => "Microsoft-Windows-WLAN-AutoConfig";

    // As requested by #8926
    // xPath => Event => System => Channel
    protected override string EventLocation => "Microsoft-Windows-WLAN-AutoConfig/Operational";

    public override string EventType => "WiFiConnectEvent";

    public override int EventIndex => _wiFiConnectEventIndex++;

    public override DateTime CollectedFromTime => _collectedFromTime;

    public override bool IsValid(EventRecord eventRecord)
    {
        // More than 4 properties are required because ParseEvent reads the SSID from
        // Properties[4].
        return base.IsValid(eventRecord) && eventRecord.Properties.Count > 4;
    }

    public override WiFiConnectEvent? ParseEvent(EventRecord eventRecord)
    {
        // Invalid records are logged at error and debug level and yield null, which callers must
        // skip.
        if (!IsValid(eventRecord))
        {
            _log.Error(ConstStr.EventFailureMessage, nameof(WiFiConnectHandler), nameof(ParseEvent));
            _log.Debug(
                $"eventRecord for {EventType} is not valid, id : {eventRecord?.Id}",
                nameof(WiFiConnectHandler),
                nameof(ParseEvent));
            return null;
        }

        _log.Trace(
            $"Get properties for {this} => {eventRecord.Properties.Count}",
            nameof(WiFiConnectHandler), nameof(ParseEvent));

        // Universal time
        var eventTimeCreated = eventRecord.TimeCreated ?? default;

        // The bias is the negated local UTC offset at the event's time, so UTC+1 gives -60; a
        // missing TimeCreated was replaced by default(DateTime) above.
        var wiFiConnectEvent = new WiFiConnectEvent
        {
            EventTime = eventTimeCreated.ToUniversalTime().ToTimestamp(),
            OriginalRecordId = eventRecord.RecordId,
            Ssid = eventRecord.Properties[4]?.Value?.ToString(),
            EventTimeBiasInMin = (-1) * Convert.ToInt32(TimeZoneInfo.Local.GetUtcOffset(eventTimeCreated).TotalMinutes),
        };

        // Severity is set only when the level has an entry in SeverityLUT; otherwise it keeps the
        // message default.
        if (eventRecord.Level.HasValue)
        {
            if (SeverityLUT.TryGetValue(eventRecord.Level.Value, out var severity))
            {
                wiFiConnectEvent.Severity = severity;
            }
        }

        return wiFiConnectEvent;
    }
}
