/*
 * Device insertion or removal event that carries a device class GUID and the raw device name. Its
 * occurrence time comes from the caller, not the current clock, and it is created with the HID
 * device event identifier.
 */
using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class DeviceChangeEvent : BaseEvent
    {
        public enum EventType
        {
            Insertion = 0,
            Removal,
        }

        public EventType Type { get; }
        public Guid ClassId { get; }

        public string DeviceName { get; }

        internal DeviceChangeEvent(EventType type, Guid clsId, string rawDevName, DateTime time) : base("DeviceChangeEvent", "DeviceNotificationEvent", EventDefinitions.HidDeviceEventId)
        {
            Type = type;
            ClassId = clsId;
            DeviceName = rawDevName;
            OccurrenceTime = time;
        }

        /// <summary>
        /// Each entry pairs a class GUID with a predicate over a string; the whole list may be
        /// null.
        /// </summary>
        public record UserArgument(List<(Guid ClassId, Func<string, bool> Filter)>? DeviceList);
    }
}
