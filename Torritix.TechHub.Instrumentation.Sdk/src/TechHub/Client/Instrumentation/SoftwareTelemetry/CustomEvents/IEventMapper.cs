using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents
{
    /// <summary>
    /// Interface to map an SDK type to a Client and Cloud type.
    /// </summary>
    public interface IEventMapper
    {
        /// <summary>
        /// Map an object of type <see cref="CustomSoftwareTelemetryEvent"/>
        /// to type <see cref="Datatypes.CustomSoftwareTelemetryEvent"/>.
        /// </summary>
        /// <param name="eventValue">Event to map.</param>
        /// <returns>Mapped event.</returns>
        Datatypes.CustomSoftwareTelemetryEvent MapToDataType(
            CustomSoftwareTelemetryEvent eventValue);

        /// <summary>
        /// Map an object of type <see cref="CustomSoftwareTelemetryEvent{TEventDataType}"/>
        /// to type <see cref="Datatypes.CustomSoftwareTelemetryEvent"/>.
        /// </summary>
        /// <param name="eventValue">Event to map.</param>
        /// <returns>Mapped event.</returns>
        Datatypes.CustomSoftwareTelemetryEvent MapToDataType<TEventDataType>(
            CustomSoftwareTelemetryEvent<TEventDataType> eventValue)
            where TEventDataType : class;
    }
}
