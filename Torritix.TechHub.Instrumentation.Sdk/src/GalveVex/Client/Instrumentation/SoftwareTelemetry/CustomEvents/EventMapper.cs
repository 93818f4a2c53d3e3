using System;
using Torritix.TechHub.Instrumentation.SoftwareTelemetry;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Represents an event mapper instance
    /// </summary>
    public class EventMapper : IEventMapper
    {
        // Declared fields
        private readonly EventDataSerializer _serializer = new EventDataSerializer();

        /// <summary>
        /// Constructor for EventMapper service 
        /// </summary>
        /// <param name="serializer">The EventDataSerializer instance for serializing data</param>
        public EventMapper(EventDataSerializer serializer)
        {
            // The injected serializer replaces the instance created by the field initializer. A
            // null argument throws.
            _serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        }


        /// <inheritdoc />
        public Datatypes.CustomSoftwareTelemetryEvent MapToDataType(CustomSoftwareTelemetryEvent eventValue)
        {
            // Only the common fields are mapped. EventData stays null for events that have no data
            // type.
            return InternalMap(eventValue);
        }

        /// <inheritdoc />
        public Datatypes.CustomSoftwareTelemetryEvent MapToDataType<TEventDataType>(CustomSoftwareTelemetryEvent<TEventDataType> eventValue) where TEventDataType : class
        {
            // Perform common initialization
            var telemetryEvent = InternalMap(eventValue);

            // Populate event data
            telemetryEvent.EventData = _serializer.Serialize(eventValue.EventData);
            // EventData is set after InternalMap because only the generic overload knows
            // TEventDataType.
            return telemetryEvent;
        }

        // Does the actual mapping common to both mapper methods
        private static Datatypes.CustomSoftwareTelemetryEvent InternalMap(CustomSoftwareTelemetryEvent? eventValue)
        {
            // This check is needed because the method takes a nullable event and dereferences it
            // right after.
            ArgumentNullException.ThrowIfNull(eventValue, nameof(eventValue));

            // Perform common initialization
            var telemetryEvent = new Datatypes.CustomSoftwareTelemetryEvent
            {
                EventType = eventValue.EventType,
                EventId = eventValue.EventId,
                EventSeverity = MapToDatatypeEventSeverity(eventValue.EventSeverity),
                EventData = null!, // Set to null here, will be populated after mapper returns base population (for use cases where no data type can be specified)
                AssociatedFileId = null!, // Will be set by client request handler
                ComponentName = eventValue.ComponentName
            };

            // Populate additional defined event metadata
            foreach (var metaDataKey in eventValue.EventMetadata.Keys)
            {
                // TryAdd keeps any entry already present in the target map. Source keys are unique
                // because they come from a dictionary, so every source entry is normally copied
                // once.
                telemetryEvent.EventMetadata.TryAdd(metaDataKey, eventValue.EventMetadata[metaDataKey]);
            }

            // Timestamp is not mapped here. Callers pass EventTimestamp to the handler separately.
            return telemetryEvent;
        }

        // Maps to the expected data type event severity
        private static Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity MapToDatatypeEventSeverity(CustomSoftwareTelemetryEventSeverity? severity)
        {

            // Null severity skips the switch and falls through to Unknown.
            if (severity != null)
            {
                switch (severity)
                {
                    case CustomSoftwareTelemetryEventSeverity.Unknown:
                        return Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Unknown;
                    case CustomSoftwareTelemetryEventSeverity.Info:
                        return Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Info;
                    case CustomSoftwareTelemetryEventSeverity.Warning:
                        return Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Warning;
                    case CustomSoftwareTelemetryEventSeverity.Error:
                        return Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Error;
                    case CustomSoftwareTelemetryEventSeverity.Critical:
                        return Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Critical;
                    // A value outside the five known members, such as an integer cast to the enum,
                    // also maps to Unknown.
                    default:
                        break;
                }
            }

            // This covers both null and unrecognized severities, so the mapper never throws on
            // severity.
            return Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Unknown;
        }
    }
}
