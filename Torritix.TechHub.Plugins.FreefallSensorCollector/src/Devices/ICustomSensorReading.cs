using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Devices
{
    /// <summary>Represents a reading from a sensor.</summary>
    public interface ICustomSensorReading
    {
        /// <summary>Gets the precision of the sensor.</summary>
        /// <returns>The precision of the sensor.</returns>
        global::System.Nullable<global::System.TimeSpan> PerformanceCount { get; }
        /// <summary>Gets the properties of the sensor.</summary>
        /// <returns>The properties of the sensor.</returns>
        global::System.Collections.Generic.IReadOnlyDictionary<string, object> Properties { get; }
        /// <summary>Gets a value that matches the Timestamp defined in the sensor.</summary>
        /// <returns>The timestamp of the sensor.</returns>
        global::System.DateTimeOffset Timestamp { get; }
    }
}
