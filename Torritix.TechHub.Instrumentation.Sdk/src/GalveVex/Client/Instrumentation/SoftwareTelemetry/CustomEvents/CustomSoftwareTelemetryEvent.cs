using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Represents a generic custom software telemetry event
    /// </summary>
    [Serializable]
    public class CustomSoftwareTelemetryEvent
    {
        /// <summary>
        /// This field is never null. The constructor always assigns a dictionary, and the init
        /// setter rejects null.
        /// </summary>
        private IReadOnlyDictionary<string, string> _eventMetadata;

        /// <summary>
        /// Gets the type of the custom software event
        /// </summary>
        public string EventType { get; init; }

        /// <summary>
        /// Gets the event identifier
        /// </summary>
        public string? EventId { get; init; }

        /// <summary>
        /// Gets the timestamp when the event occurred
        /// </summary>
        public DateTimeOffset EventTimestamp { get; init; }


        /// <summary>
        /// Gets the severity of the event
        /// </summary>
        public CustomSoftwareTelemetryEventSeverity? EventSeverity { get; init; }

        /// <summary>
        /// Gets or sets the event metadata
        /// </summary>
        public IReadOnlyDictionary<string, string> EventMetadata
        {
            get => _eventMetadata;
            // An object initializer can replace the dictionary the constructor built. The instance
            // passed in is stored as is, with no copy.
            init => _eventMetadata = value ?? throw new ArgumentNullException(nameof(value), $@"The {nameof(EventMetadata)} property cannot be assigned a null value");
        }

        /// <summary>
        /// Gets the application component name
        /// </summary>
        public string? ComponentName { get; init; }

        /// <summary>
        /// Constructor for CustomSoftwareTelemetryEvent class
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="eventId"></param>
        /// <param name="eventTimestamp"></param>
        /// <param name="eventSeverity"></param>
        /// <param name="eventMetadata"></param>
        /// <param name="componentName"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public CustomSoftwareTelemetryEvent(string eventType, string? eventId = null, DateTimeOffset? eventTimestamp = null, CustomSoftwareTelemetryEventSeverity? eventSeverity = null, IDictionary<string, string>? eventMetadata = null, string? componentName = null)
        {
            // A null eventType throws. An empty or whitespace-only value is still accepted here
            // and rejected later by EventValidator.
            EventType = eventType ?? throw new ArgumentNullException(nameof(eventType));
            EventId = eventId;
            // When no timestamp is given, the event is stamped at construction time with the local
            // offset, not at send time.
            EventTimestamp = eventTimestamp ?? DateTimeOffset.Now;
            // A null severity becomes Unknown, so a constructed event starts with a value. An
            // object initializer can still set it back to null.
            EventSeverity = eventSeverity ?? CustomSoftwareTelemetryEventSeverity.Unknown;
            // The caller's dictionary is copied, so later changes to it do not affect this event.
            // With no metadata, the event gets an empty dictionary, never null.
            _eventMetadata = eventMetadata == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventMetadata);
            ComponentName = componentName;
        }
    }

    /// <summary>
    /// Represents a generic custom software telemetry event with a user-specified data type
    /// </summary>
    /// <typeparam name="TEventDataType">The event data type to be associated with the event</typeparam>
    [Serializable]
    public class CustomSoftwareTelemetryEvent<TEventDataType> : CustomSoftwareTelemetryEvent where TEventDataType : class
    {
        /// <summary>
        /// Gets or sets the event data
        /// </summary>
        public TEventDataType? EventData { get; init; } = null;

        /// <summary>
        /// Constructor for CustomSoftwareTelemetryEvent class
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="eventId"></param>
        /// <param name="eventTimestamp"></param>
        /// <param name="eventSeverity"></param>
        /// <param name="eventData"></param>
        /// <param name="eventMetadata"></param>
        /// <param name="componentName"></param>
        public CustomSoftwareTelemetryEvent(string eventType, string? eventId = null, DateTimeOffset? eventTimestamp = null, CustomSoftwareTelemetryEventSeverity? eventSeverity = null, TEventDataType? eventData = null, IDictionary<string, string>? eventMetadata = null, string? componentName = null) :
            base(eventType, eventId, eventTimestamp, eventSeverity, eventMetadata, componentName)
        {
            // Null event data is allowed. The serializer then returns null, and the mapped event
            // carries no data.
            EventData = eventData;
        }
    }
}
