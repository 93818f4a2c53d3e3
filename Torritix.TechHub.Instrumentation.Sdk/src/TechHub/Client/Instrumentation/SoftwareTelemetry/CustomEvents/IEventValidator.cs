using Torritix.TechHub.Exceptions;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Interface to validate the properties of a custom instrumentation event.
    /// </summary>
    public interface IEventValidator
    {
        /// <summary>
        /// Validates the properties of a non-typed event request.
        /// </summary>
        /// <param name="eventValue">Event to validate.</param>
        /// <exception cref="ValidationException">Thrown when validation fail.</exception>
        void Validate(
            CustomSoftwareTelemetryEvent eventValue);

        /// <summary>
        /// Validates the properties of a typed event request.
        /// </summary>
        /// <param name="eventValue">Event to validate.</param>
        /// <exception cref="ValidationException">Thrown when validation fail.</exception>
        void Validate<TEventDataType>(
            CustomSoftwareTelemetryEvent<TEventDataType> eventValue)
            where TEventDataType : class;
    }
}
