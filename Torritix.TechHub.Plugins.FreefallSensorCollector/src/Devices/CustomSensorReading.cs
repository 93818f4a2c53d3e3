using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Devices
{
    /// <summary>
    /// The reading from a custom sensor.
    /// </summary>
    internal class CustomSensorReading : ICustomSensorReading
    {
        /// <summary>
        /// Each getter reads this WinRT object on every access, so values are never copied at
        /// construction.
        /// </summary>
        private readonly Windows.Devices.Sensors.Custom.CustomSensorReading _winRtReading;

        /// <summary>
        /// Gets the performance count.
        /// </summary>
        public TimeSpan? PerformanceCount
        {
            get { return _winRtReading.PerformanceCount; }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public IReadOnlyDictionary<string, object> Properties
        {
            // Exposes the WinRT property map directly as read-only; keys and value types depend on
            // the sensor driver.
            get { return _winRtReading.Properties; }
        }

        /// <summary>
        /// Gets the timestamp.
        /// </summary>
        public DateTimeOffset Timestamp
        {
            get { return _winRtReading.Timestamp; }
        }

        internal CustomSensorReading(Windows.Devices.Sensors.Custom.CustomSensorReading winRtReading)
        {
            _winRtReading = winRtReading;
        }
    }
}
