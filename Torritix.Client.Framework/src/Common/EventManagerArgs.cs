namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// What the agent's event bus hands to the handlers registered for an event id.
    /// </summary>
    public class EventManagerArgs : EventArgs
    {
        public EventManagerArgs(string eventId)
        {
            EventId = eventId;
        }

        public string EventId { get; }
    }
}
