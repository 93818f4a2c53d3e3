/*
 * Converts WLAN AutoConfig event 11005 records into WirelessSecurityEvent messages. The SSID comes
 * from property 3, and the time, bias and severity are filled as in the other handlers. The BSSID
 * is not read from the record: GetBssid queries the native WLAN API for the interface whose GUID
 * is in property 1. The result is therefore that interface's connection at the moment of parsing,
 * not at the time of the event.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;
using System.Text;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.EventLog.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using PInvoke;

namespace Torritix.TechHub.Plugins;

// Event ID's and Description:
//
// Event ID              Description    Task Category       Source
// 11005                 Info           11005               Microsoft-Windows-WLAN-AutoConfig
//

internal class WirelessSecurityHandler : EventLogHandler<WirelessSecurityEvent>
{
    private readonly IDtpLog _log;
    /// <summary>
    /// Backing counter for EventIndex; every read of that property returns the current value and
    /// then increments it.
    /// </summary>
    private int _wirelessSecurityEventIndex;
    private readonly DateTime _collectedFromTime;

    public WirelessSecurityHandler(IDtpLog log, DateTime collectedFromTime)
    {
        _log = log;
        _collectedFromTime = collectedFromTime;
    }

    // As requested by #9379
    protected override int[] EventId => new[] { 11005 };

    // As requested by #9379
    // xPath => Event => System => Provider => Name
    protected override string ProviderName => "Microsoft-Windows-WLAN-AutoConfig";

    // As requested by #9379
    // xPath => Event => System => Channel
    protected override string EventLocation => "Microsoft-Windows-WLAN-AutoConfig/Operational";

    public override string EventType => "WirelessSecurityEvent";

    public override int EventIndex => _wirelessSecurityEventIndex++;

    public override DateTime CollectedFromTime => _collectedFromTime;

    public override bool IsValid(EventRecord eventRecord)
    {
        // More than 3 properties are required because ParseEvent reads Properties[1] and
        // Properties[3].
        return base.IsValid(eventRecord) && eventRecord.Properties.Count > 3;
    }

    public override WirelessSecurityEvent? ParseEvent(EventRecord eventRecord)
    {
        // Invalid records are logged and yield null, which callers must skip.
        if (!IsValid(eventRecord))
        {
            _log.Error(ConstStr.EventFailureMessage, nameof(WirelessSecurityHandler), nameof(ParseEvent));
            _log.Debug(
                $"eventRecord for {EventType} is not valid, id : {eventRecord?.Id}",
                nameof(WirelessSecurityHandler),
                nameof(ParseEvent));
            return null;
        }

        _log.Trace(
            $"Get properties for {this} => {eventRecord.Properties.Count}",
            nameof(WirelessSecurityHandler), nameof(ParseEvent));

        // Universal time
        var eventTimeCreated = eventRecord.TimeCreated ?? default;

        // The SSID comes from property 3, and the bias is the negated local UTC offset at the
        // event's time, so UTC+2 gives -120.
        var wirelessSecurityEvent = new WirelessSecurityEvent
        {
            EventTime = eventTimeCreated.ToUniversalTime().ToTimestamp(),
            OriginalRecordId = eventRecord.RecordId,
            Ssid = eventRecord.Properties[3]?.Value?.ToString(),
            EventTimeBiasInMin = (-1) * Convert.ToInt32(TimeZoneInfo.Local.GetUtcOffset(eventTimeCreated).TotalMinutes),
        };

        if (eventRecord.Level.HasValue)
        {
            if (SeverityLUT.TryGetValue(eventRecord.Level.Value, out var severity))
            {
                wirelessSecurityEvent.Severity = severity;
            }
        }

        // Property 1 holds the interface GUID as text; when it is empty or missing the live lookup
        // is skipped and Bssid stays unset.
        var interfaceGuid = eventRecord.Properties[1]?.Value?.ToString();

        if (!string.IsNullOrEmpty(interfaceGuid))
        {
            wirelessSecurityEvent.Bssid = GetBssid(new Guid(interfaceGuid));
        }

        return wirelessSecurityEvent;
    }

    /// <summary>
    /// Opens a WLAN client handle, queries the interface's current connection and formats the six
    /// BSSID bytes as colon-separated uppercase hex. Any nonzero API return is logged and gives
    /// null, and the finally block releases whatever was acquired on every path.
    /// </summary>
    protected string? GetBssid(Guid interfaceGuid)
    {
        var handle = IntPtr.Zero;
        var ptr = IntPtr.Zero;
        try
        {
            // Requests client version 1 and discards the negotiated version; a nonzero return is a
            // Win32 error code.
            var ret = WlanApi.WlanOpenHandle(1, IntPtr.Zero, out _, out handle);

            if (ret != 0)
            {
                _log.Error(ConstStr.EventFailureMessage, nameof(WirelessSecurityHandler), nameof(GetBssid))
                    .Debug($"Failed to obtain handle for wireless connection information, error = {ret}", nameof(WirelessSecurityHandler), nameof(GetBssid));
                return null;
            }

            // On success this fills ptr with a buffer allocated by the WLAN service holding the
            // connection attributes; the call fails, for example, when the interface has no
            // current connection.
            ret = WlanApi.WlanQueryInterface(
                handle,
                ref interfaceGuid,
                WlanApi.WlanIntfOpcode.WlanIntfOpcodeCurrentConnection,
                IntPtr.Zero,
                out _,
                ref ptr,
                IntPtr.Zero);

            if (ret != 0)
            {
                _log.Error(ConstStr.EventFailureMessage, nameof(WirelessSecurityHandler), nameof(GetBssid))
                    .Debug($"Failed to query wireless interface for {interfaceGuid}, error = {ret}", nameof(WirelessSecurityHandler), nameof(GetBssid));
                return null;
            }

            // The buffer is copied into a managed struct here, so the values remain usable after
            // the finally block frees the native memory.
            var connectionInfo = Marshal.PtrToStructure<WlanApi.WlanConnectionAttributes>(ptr);

            var sb = new StringBuilder();

            // Each byte becomes two uppercase hex digits, so the bytes 0x00, 0x1A, 0x2B, 0x3C,
            // 0x4D and 0x5E give "00:1A:2B:3C:4D:5E".
            return sb.AppendFormat(
                "{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                connectionInfo.WlanAssociationAttributes.Dot11Bssid1,
                connectionInfo.WlanAssociationAttributes.Dot11Bssid2,
                connectionInfo.WlanAssociationAttributes.Dot11Bssid3,
                connectionInfo.WlanAssociationAttributes.Dot11Bssid4,
                connectionInfo.WlanAssociationAttributes.Dot11Bssid5,
                connectionInfo.WlanAssociationAttributes.Dot11Bssid6)
            .ToString();
        }
        finally
        {
            // The handle and buffer are released only if they were set, which also covers the
            // early error returns above.
            if (handle != IntPtr.Zero)
            {
                WlanApi.WlanCloseHandle(handle, IntPtr.Zero);
            }

            if (ptr != IntPtr.Zero)
            {
                WlanApi.WlanFreeMemory(ptr);
            }
        }
    }
}
