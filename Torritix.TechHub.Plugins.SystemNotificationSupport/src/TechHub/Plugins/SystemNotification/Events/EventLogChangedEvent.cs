/*
 * Defines an event that carries only an instance id. Nested types let a subscriber choose the
 * Application, System or Custom log and list the ids it wants.
 */
namespace Torritix.TechHub.Plugins.SystemNotification.Events
{
    public class EventLogChangedEvent : BaseEvent
    {
        public long InstanceId { get; }

        internal EventLogChangedEvent(long instanceId)
            : base("EventLogChangedEvent", null, EventDefinitions.EventLogEventId)
        {
            InstanceId = instanceId;
        }

        public enum EventListenType
        {
            Application,
            System,
            Custom
        }

        /// <summary>
        /// EventIds holds the ids to listen for within the log that Type selects.
        /// </summary>
        public record UserArgument(EventListenType Type, List<long> EventIds);
    }
}
