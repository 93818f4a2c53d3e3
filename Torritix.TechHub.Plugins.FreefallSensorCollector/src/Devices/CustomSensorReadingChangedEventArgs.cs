namespace Torritix.TechHub.Devices
{
    /// <summary>
    /// Provides data for the ReadingChanged event on CustomSensor.
    /// </summary>
    internal class CustomSensorReadingChangedEventArgs : ICustomSensorReadingChangedEventArgs
    {
        /// <summary>
        /// Gets the Reading.
        /// </summary>
        public ICustomSensorReading Reading { get; internal set; }

        internal CustomSensorReadingChangedEventArgs(Windows.Devices.Sensors.Custom.CustomSensorReading winRtCustomSensorReading)
        {
            // Wraps the WinRT reading at event time so subscribers only see the testable
            // interface.
            Reading = new CustomSensorReading(winRtCustomSensorReading);
        }
    }
}
