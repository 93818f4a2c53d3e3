namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

/// <summary>
/// This class is the provider class that handles bios event notification processing.
/// </summary>
[DefaultProvider]
internal class BiosEventProvider : BaseEventNotificationProvider<BiosEvent>
{
    protected readonly IDtpLog _log = Shared.Log;
    private ManagementEventWatcher? _biosEventWatcher;

    //
    // Public functions
    //

    /// <summary>
    /// Create an instance of <see cref="BiosEventProvider"/>
    /// </summary>
    public BiosEventProvider()
    {
    }

    /// <summary>
    /// This method is called when the provider is activated due to registration of the first subscription handler.
    /// </summary>    
    public override void Activate()
    {
        // check data in a class called "BIOSEvent" in the wmi namespace "root\wmi"
        try
        {
            // The BIOSEvent class is read from the root\wmi namespace.
            _biosEventWatcher = new ManagementEventWatcher(new ManagementScope("root\\wmi"), new WqlEventQuery("SELECT * FROM BIOSEvent"));
            _biosEventWatcher.EventArrived += BiosEventArrived;
            _biosEventWatcher.Start();
        }
        catch (Exception ex)
        {
            // Failure is only logged, so the watcher may be left null; Deactivate then throws on
            // it.
            _log.Error($"failed to enable bios event watcher: {ex}");
        }
    }

    /// <summary>
    /// This method is called when the provider is deactivated due to removal of the last subscription handler.
    /// </summary>    
    public override void Deactivate()
    {
        _biosEventWatcher!.EventArrived -= BiosEventArrived;
        _biosEventWatcher.Stop();
        _biosEventWatcher.Dispose();
        _biosEventWatcher = null;
    }

    private void BiosEventArrived(object sender, EventArrivedEventArgs e)
    {
        List<byte> rawData = new();
        try
        {
            // Each BIOSEvent carries an embedded object whose Bytes property holds the packed
            // event stream.
            if (e.NewEvent["Data"] is not ManagementBaseObject wmiData)
            {
                _log.Error("Unable to get Data property from BIOSEvent WMI class");
                return;
            }

            if (wmiData["Bytes"] is not byte[] rawDataBytes)
            {
                _log.Error("Unable to get Bytes property from BIOSEvent WMI class");
                return;
            }

            // cache raw bytes for trace logging on exception
            rawData = rawDataBytes.ToList();

            HandleRawData(rawDataBytes);
        }
        catch (Exception ex)
        {
            _log.Error("Failed to parse BIOSEvent data")
                .Trace(ex, "Raw data from BIOSEvent WMI class : [" + string.Join(",", rawData) + "]");
        }
    }

    private void HandleRawData(byte[] rawDataBytes)
    {
        // One timestamp is taken per WMI notification, so every event parsed from it shares the
        // same OccurrenceTime.
        DateTime occurrenceTime = DateTime.UtcNow;
        List<BiosEvent> biosEvents = ParseBiosEvents(rawDataBytes, occurrenceTime);

        biosEvents.ForEach(e => DeliverEvent(e));
    }

    private List<BiosEvent> ParseBiosEvents(byte[] rawData, DateTime OccurrenceTime)
    {
        // raw data starts with a 2-byte payload length, counted in 2-byte words.
        // events are in little-endian format which is the default endianness for C#
        int payloadLength = BitConverter.ToUInt16(rawData, 0) * 2;

        // each message also has a 2-byte eventtype which we need to get for each message.
        int eventTypeIndex = payloadLength + 2;

        // if we don't have any more data, we're done.
        if (payloadLength <= 0)
        {
            // A zero length ends the stream, so any bytes after it are ignored.
            return [];
        }

        // Create this event
        List<BiosEvent> biosEvents =
        [
            new(type: (BiosEvent.EventType)BitConverter.ToUInt16(rawData, 2), data: rawData[2..eventTypeIndex]) { OccurrenceTime = OccurrenceTime }
        ];

        // recursively handle any other events in this byte array
        if (rawData[eventTypeIndex..].Length != 0)
        {
            biosEvents.AddRange(ParseBiosEvents(rawData: rawData[eventTypeIndex..], OccurrenceTime: OccurrenceTime));
        }

        return biosEvents;
    }
}
