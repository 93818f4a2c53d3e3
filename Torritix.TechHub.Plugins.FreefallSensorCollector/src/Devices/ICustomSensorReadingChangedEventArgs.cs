namespace Torritix.TechHub.Devices
{
    /// <summary>Represents a set of event data for a sensor reading changed event.</summary>
    public interface ICustomSensorReadingChangedEventArgs
    {
        /// <summary>Gets the properties and time stamp of a sensor reading.</summary>
        /// <returns>The properties and time stamp of a sensor reading.</returns>
        ICustomSensorReading Reading { get; }
    }
}
