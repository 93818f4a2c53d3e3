/*
 * Base event for Win32 power-setting notifications. It keeps the message number, WParam, LParam
 * and message time, plus the raw power-setting bytes. Subclasses such as LidStateChangedEvent use
 * the protected constructor and override PowerSettingGuid. The internal constructor builds a
 * generic notification whose GUID is stored from the caller.
 */
using Torritix.TechHub.Plugins.SystemNotification.Providers;

namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class PowerSettingEvent : BaseEvent
    {
        public uint MessageNumber { get; }
        public UIntPtr WParam { get; }
        public UIntPtr LParam { get; }
        /// <summary>
        /// Virtual so that subclasses can return a fixed GUID. Only the internal constructor
        /// assigns the stored value.
        /// </summary>
        public virtual Guid PowerSettingGuid { get; }
        public byte[] PowerSettingData { get; }

        /// <summary>
        /// Subclasses supply their own name, description and type id here. The message time becomes
        /// OccurrenceTime.
        /// </summary>
        protected PowerSettingEvent(string name, string? description, Guid typeId, Win32MessageArgument msg, byte[] data)
            : base(name, description, typeId)
        {
            MessageNumber = msg.Message;
            WParam = msg.WParam;
            LParam = msg.LParam;
            PowerSettingData = data;
            OccurrenceTime = msg.Time;
        }

        /// <summary>
        /// Builds a generic notification, used when no subclass represents the setting, and records
        /// the setting GUID passed by the caller.
        /// </summary>
        internal PowerSettingEvent(Win32MessageArgument msg, byte[] data, Guid psId)
            : this("PowerSettingEvent","Generic Power-Setting Notification Event", EventDefinitions.PowerSettingNotificationEventId, msg, data)
        {
            PowerSettingGuid = psId;
        }
    }
}
