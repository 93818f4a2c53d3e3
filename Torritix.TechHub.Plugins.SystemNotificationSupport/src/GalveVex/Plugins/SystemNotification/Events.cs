using Torritix.TechHub.Plugins.SystemNotification.Providers;

using Newtonsoft.Json;

using System;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    /// <summary>
    /// blue prints of event type and event provider
    /// </summary>
    internal class TestEvent : BaseEvent
    {
        /// <summary>
        /// Fixed type id shared by every TestEvent; OccurrenceId tells individual occurrences
        /// apart.
        /// </summary>
        private static readonly Guid TypeId = new Guid("8400bee8-c547-11ed-afa1-0242ac120002");

        protected TestEvent() : base("TestEvent", "Event for Test Purpose", TypeId)
        {
        }
    }

    /// <summary>
    /// Records each callback by name in order, so tests can check the activation and registration
    /// sequence.
    /// </summary>
    [DefaultProvider]
    internal class TestEventProvider : BaseEventNotificationProvider<TestEvent>
    {
        public System.Collections.Generic.List<string> CalledMethods = new System.Collections.Generic.List<string>();

        public override void Activate()
        {
            CalledMethods.Add("Activate");
        }

        public override void Deactivate()
        {
            CalledMethods.Add("Deactivate");
        }

        public override void OnUserHandlerRegistration(Guid _, object[] __)
        {
            CalledMethods.Add("OnUserHandlerRegistration");
        }

        public override void OnUserHandlerDeregistration(Guid _, object[] __)
        {
            CalledMethods.Add("OnUserHandlerDeregistration");
        }

        public override void OnUserActivation(Guid _, object[] __)
        {
            CalledMethods.Add("OnUserActivation");
        }

        public override void OnUserDeactivation(Guid _, object[] __)
        {
            CalledMethods.Add("OnUserDeactivation");
        }
    }




    /// <summary>
    /// the basic of an event
    /// </summary>
    public class BaseEvent
    {
        /// <summary>
        /// Name of an event type
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// brief introduction of an event type
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Identifies the event type rather than the occurrence; it is set from the constructor's
        /// typeId.
        /// </summary>
        public Guid EventId { get; }

        /// <summary>
        /// The RFC 4122 id of individual occurrence of an event
        /// </summary>
        public Guid OccurrenceId { get; }

        /// <summary>
        /// when the event was recognized to have occurred or, possibly to be more accurate, have 
        /// report to be an occurrence
        /// </summary>
        public DateTime OccurrenceTime { get; init; }

        /// <summary>
        /// when GalveVex was ready to deliver the event
        /// </summary>
        public DateTime DeliveryTime { get; set; }


        /// <summary>
        /// initialize an event of the given type with a new occurrence id and the current UTC time
        /// </summary>
        /// <param name="typeId"></param>
        protected BaseEvent(string name, string description, Guid typeId)
        {
            Name = name;
            Description = description;

            EventId = typeId;

            OccurrenceId = Guid.NewGuid();

            // OccurrenceTime is taken at construction time in UTC; an init accessor can override
            // it.
            OccurrenceTime = DateTime.UtcNow;
        }

        /// <summary>
        /// string presentation of the event
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToString(indented: true);
        }

        public string ToString(bool indented)
        {
            // Serializes the public properties of the runtime type, so derived events include
            // their own fields.
            return JsonConvert.SerializeObject(this, indented ? Formatting.Indented : Formatting.None);
        }


        /// <summary>
        /// produce a copy of the instance
        /// </summary>
        /// <returns></returns>
        public BaseEvent Copy()
        {
            // Shallow copy: the Guids and times are duplicated, but reference-type fields of
            // derived events stay shared with the original.
            return (BaseEvent)MemberwiseClone();
        }
    }
}
