/*
 * Defines an event that carries a foreground window handle and the time the change occurred.
 */
namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class SystemForegroundEvent : BaseEvent
    {
        public nint WindowHandle { get; }

        internal SystemForegroundEvent(nint handle, DateTime time = default)
            : base("SystemForegroundEvent", "System Foreground Event", EventDefinitions.SystemForegroundEventId)
        {
            WindowHandle = handle;
            // If the caller passes no time, DateTime's default value is replaced with the current
            // UTC time. Any other value is stored as given.
            OccurrenceTime = time == default ? DateTime.UtcNow : time;
        }
    }
}
