using System;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Represents an event validator instance
    /// </summary>
    public class EventValidator : IEventValidator
    {

        /// <inheritdoc />
        public void Validate(CustomSoftwareTelemetryEvent eventValue)
        {
            // Both overloads share one rule set, so events with and without data are checked the
            // same way.
            InternalValidate(eventValue);
        }

        /// <inheritdoc />
        public void Validate<TEventDataType>(CustomSoftwareTelemetryEvent<TEventDataType> eventValue) where TEventDataType : class
        {
            InternalValidate(eventValue);
        }


        // Performs validation checks for events with/without event data
        private void InternalValidate(CustomSoftwareTelemetryEvent eventValue)
        {
            // Validate parameters
            ArgumentNullException.ThrowIfNull(eventValue, nameof(eventValue));
            // EventType must contain a non-whitespace character. For example, "" or "   " throws
            // ArgumentException, and null throws ArgumentNullException.
            ArgumentException.ThrowIfNullOrWhiteSpace(eventValue.EventType, nameof(eventValue.EventType));
        }
    }
}
