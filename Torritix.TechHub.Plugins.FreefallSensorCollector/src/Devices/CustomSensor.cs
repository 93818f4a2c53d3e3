using System;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Torritix.TechHub.Devices
{
    /// <summary>
    /// Represents a custom sensor.
    /// </summary>
    internal class CustomSensor : ICustomSensor
    {
        private readonly Windows.Devices.Sensors.Custom.CustomSensor _winRtCustomSensor;

        internal CustomSensor(Windows.Devices.Sensors.Custom.CustomSensor winRtCustomSensor)
        {
            _winRtCustomSensor = winRtCustomSensor;
            // The handler is attached for the lifetime of the WinRT sensor and is never detached,
            // so the wrapper lives as long as the sensor does.
            _winRtCustomSensor.ReadingChanged += (sender, args) =>
            {
                // Raises with this wrapper as sender, not the WinRT sensor; with no subscribers
                // the reading is dropped.
                ReadingChanged?.Invoke(this, new CustomSensorReadingChangedEventArgs(args.Reading));
            };
        }

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        public string DeviceId
        {
            get { return _winRtCustomSensor.DeviceId; }
        }

        /// <summary>
        /// Gets the maximum size of the batch.
        /// </summary>
        public uint MaxBatchSize
        {
            get { return _winRtCustomSensor.MaxBatchSize; }
        }

        /// <summary>
        /// Gets the minimum report interval (in milliseconds).
        /// </summary>
        public uint MinimumReportInterval
        {
            get { return _winRtCustomSensor.MinimumReportInterval; }
        }

        /// <summary>
        /// Gets or sets the report interval (in milliseconds).
        /// </summary>
        public uint ReportInterval
        {
            get { return _winRtCustomSensor.ReportInterval; }
            // The value is passed straight through; any range check against MinimumReportInterval
            // is left to the WinRT sensor.
            set { _winRtCustomSensor.ReportInterval = value; }
        }

        /// <summary>
        /// Gets or sets the report latency.
        /// </summary>
        public uint ReportLatency
        {
            get { return _winRtCustomSensor.ReportLatency; }
            // Passed through unchanged to the WinRT sensor, which decides how readings are batched
            // within MaxBatchSize.
            set { _winRtCustomSensor.ReportLatency = value; }
        }

        /// <summary>
        /// This will be raised when a new sensor reading is available.
        /// </summary>
        public event TypedEventHandler<ICustomSensor, ICustomSensorReadingChangedEventArgs> ReadingChanged;

        /// <summary>
        /// Gets the device selector.
        /// </summary>
        /// <param name="interfaceId">The interface ID.</param>
        /// <returns>The device selector.</returns>
        public static string GetDeviceSelector(Guid interfaceId)
        {
            return Windows.Devices.Sensors.Custom.CustomSensor.GetDeviceSelector(interfaceId);
        }

        /// <summary>
        /// Creates a new sensor from a device ID.
        /// </summary>
        /// <param name="sensorId">The device ID.</param>
        /// <returns>A task containing the custom sensor.</returns>
        public static async Task<ICustomSensor> FromIdAsync(string sensorId)
        {
            // Any exception from the WinRT lookup propagates out of the returned task unwrapped.
            var winRtCustomSensor = await Windows.Devices.Sensors.Custom.CustomSensor.FromIdAsync(sensorId);
            return winRtCustomSensor == null ? null : new CustomSensor(winRtCustomSensor);
        }

        /// <summary>
        /// Gets the current sensor reading.
        /// </summary>
        /// <returns>The current sensor reading.</returns>
        public ICustomSensorReading GetCurrentReading()
        {
            // Each call allocates a new wrapper, so two calls never return the same object; no
            // reading yet gives null.
            var winRtReading = _winRtCustomSensor.GetCurrentReading();
            return winRtReading == null ? null : new CustomSensorReading(winRtReading);
        }
    }
}
