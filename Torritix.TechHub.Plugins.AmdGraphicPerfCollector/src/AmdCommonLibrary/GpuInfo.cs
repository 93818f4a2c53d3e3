/*
 * Base type for one GPU's readings. Subclasses set identity fields such as name, manufacturer and
 * bus number through protected setters. Live readings are get-only virtual properties that stay
 * null unless a subclass overrides them, so callers must treat each reading as optional.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace AmdCommonLibrary
{
    /// <summary>
    /// Abstract class representing information about a GPU
    /// </summary>
    abstract class GpuInfo
    {
        public string DeviceId { get; protected set; } = string.Empty;
        /// <summary>
        /// -1 means no bus number was assigned; the plugin pairs ADL adapters with these objects by
        /// comparing this value.
        /// </summary>
        public int BusNumber { get; protected set; } = -1;
        public virtual decimal? MemoryFrequency { get; }
        public virtual decimal? MinMemoryFrequency { get; protected set; }
        public string PowerUnit { get; protected set; } = "W";
        public virtual int? FanSpeedPercent { get; }
        public virtual int? FanSpeedRpm { get; }

        /// <summary>
        /// The base version throws NotImplementedException, so only subclasses that override it can
        /// answer.
        /// </summary>
        public virtual void GetFanSpeedInfo(out int rpmMin, out int rpmMax, out int percentMin, out int percentMax)
        {
            throw new NotImplementedException();
        }

        public virtual decimal? MaxFrequency { get; protected set; }
        public virtual decimal? MinFrequency { get; protected set; }
        public string Name { get; protected set; } = string.Empty;
        public string Manufacturer { get; protected set; } = string.Empty;

        public virtual decimal? Frequency { get; }
        public virtual decimal? Voltage { get; }
        public virtual int? Temperature { get; }
        public virtual int? Utilization { get; }
        public virtual int? Power { get; }
    }
}
