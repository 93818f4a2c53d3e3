/*
 * Device insertion or removal event that carries a WMI property collection. It is stamped with the
 * current UTC time when constructed.
 */
using System;
using System.Management;

namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class DeviceStateChangedEvent : BaseEvent
    {
        public enum DeviceState
        {
            Insertion = 0,
            Removal,
        }

        public DeviceState State { get; }

        /// <summary>
        /// Declared nullable, though the constructor stores whatever collection it is given.
        /// </summary>
        public PropertyDataCollection? PropertyData { get; }

        internal DeviceStateChangedEvent(DeviceState state, PropertyDataCollection propertyData) 
            : base("DeviceStateChangedEvent", "Device State Changed Event", EventDefinitions.DeviceStateChangeEventId)
        {
            State = state;
            OccurrenceTime = DateTime.UtcNow;
            PropertyData = propertyData;
        }
    }
}
