using Windows.Foundation;

namespace Torritix.TechHub.Devices
{
    /// <summary>Represents a sensor device class.</summary>
    public interface ICustomSensor
    {
        /// <summary>Gets the sensor device ID.</summary>
        /// <returns>The sensor device ID.</returns>
        string DeviceId { get; }
        /// <summary>Gets the maximum size of the batch.</summary>
        /// <returns>The maximum size of the batch.</returns>
        uint MaxBatchSize { get; }
        /// <summary>Gets the minimum reporting interval for the sensor.</summary>
        /// <returns>The minimum reporting interval for the sensor.</returns>
        uint MinimumReportInterval { get; }
        /// <summary>Gets or sets the reporting interval for the sensor.</summary>
        /// <returns>The reporting interval for the sensor.</returns>
        uint ReportInterval { get; set; }
        /// <summary>Gets or sets the report latency from the sensor.</summary>
        /// <returns>The report latency from the sensor.</returns>
        uint ReportLatency { get; set; }

        /// <summary>Occurs each time the sensor reports a new reading.</summary>
        event TypedEventHandler<ICustomSensor, ICustomSensorReadingChangedEventArgs> ReadingChanged;

        /// <summary>Gets the current sensor reading.</summary>
        /// <returns>The current sensor reading.</returns>
        ICustomSensorReading GetCurrentReading();
    }
}
