/*
 * Defines an event for a Win32 suspend or resume notification. It copies the message number,
 * WParam, LParam and time from the message, and records whether the notification was a suspend or
 * a resume.
 */
using Torritix.TechHub.Plugins.SystemNotification.Providers;

namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class SuspendResumeNotificationEvent : BaseEvent
    {
        public enum SuspendResumeType
        {
            /// <summary>
            /// Suspend is 0 and Resume is 1, so a default-valued SuspendResumeType reads as
            /// Suspend.
            /// </summary>
            Suspend = 0x00,
            Resume = 0x01,
        }

        public SuspendResumeType Type;

        public uint MessageNumber { get; }
        public UIntPtr WParam { get; }
        public UIntPtr LParam { get; }

        internal SuspendResumeNotificationEvent(SuspendResumeType type, Win32MessageArgument msg)
            : base("SuspendResumeNotificationEvent", "Win32 Suspend-Resume Notification", EventDefinitions.SuspendResumeNotificationEventId)
        {
            MessageNumber = msg.Message;
            WParam = msg.WParam;
            LParam = msg.LParam;
            // The occurrence time comes from the message, not from when this object is built.
            OccurrenceTime = msg.Time;
            Type = type;
        }
    }
}
