/*
 * Defines an event that carries a power mode: Resume, StatusChange or Suspend. Its occurrence time
 * is stamped when the event is constructed.
 */
namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class PowerModeChangedEvent : BaseEvent
    {
        public enum PowerMode
        {
            /// <summary>
            /// The values are explicit and start at 1, so the default of 0 matches none of the
            /// named members.
            /// </summary>
            Resume = 1,
            StatusChange = 2,
            Suspend = 3
        }

        public PowerMode Mode { get; }

        internal PowerModeChangedEvent(PowerMode mode)
            : base("PowerModeChangedEvent", null, EventDefinitions.PowerModeChangedEventId)
        {
            Mode = mode;
            // The time is taken as UTC at construction, not from a source message.
            OccurrenceTime = DateTime.UtcNow;
        }
    }
}
