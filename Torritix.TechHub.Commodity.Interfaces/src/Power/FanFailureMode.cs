namespace Torritix.TechHub.Commodity.Power
{
    /// <summary>
    /// Supported Fan Failure Modes
    /// 
    /// Corresponds to ACPI _FFMS
    /// </summary>
    /// <remarks>
    /// Represents a corresponding set of constant values.
    /// To keep the focus on the use of the values and not the vlaues themselves, this enum derives from uint.
    /// </remarks>
    public enum FanFailureMode : uint
    {
        /// <summary>
        /// System is in normal operating mode
        /// </summary>
        NoFailure = 0,

        /// <summary>
        /// System is operating with fans off. Thermal configuration in this mode is not recommended
        /// </summary>
        CatastrophicFanFailure = 1,

        /// <summary>
        /// System is operating in a degraded thermal state due to fan failure. 
        /// This mode has a default thermal configuration setting. User is not allowed to change 
        /// it without affecting the safety of the system.
        /// </summary>
        MinimalFanFailure = 2,

        /// <summary>
        /// No data available or status not reported
        /// </summary>
        Unknown = uint.MaxValue
    }
}
