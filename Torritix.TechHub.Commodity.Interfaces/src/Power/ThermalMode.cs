namespace Torritix.TechHub.Commodity.Power
{
    /// <summary>
    /// Thermal Mode
    /// 
    /// Corresponds to ACPI _FTMS
    /// </summary>
    /// <remarks>
    /// Represents a corresponding set of constant values.
    /// To keep the focus on the use of the values and not the vlaues themselves, this enum derives from uint.
    /// </remarks>
    public enum ThermalMode : uint
    {
        /// <summary>
        /// No specific thermal settings. This mode provides the smallest set of constraints to the thermal subsystem of the system.
        /// </summary>
        None        = 0,

        /// <summary>
        /// Torritix optimized setting provides the best balance between noise, thermal, and performance for each platform.
        /// </summary>
        Optimized   = 1,

        /// <summary>
        /// This mode places constraints for optimal cooling and can be used to reduce fan speed noise while maintaining performance.
        /// </summary>
        Cool        = 2,

        /// <summary>
        /// This mode places constraints on the system to minimize fan speed noise while balancing a level of performance for the system.
        /// </summary>
        Quiet       = 3,

        /// <summary>
        /// This mode sets constraints on the system to favor higher performance and accept losses in acoustic optimization.
        /// </summary>
        Performance = 4,

        /// <summary>
        /// This mode sets constraints on the system to favor battery life and performance simultaneously. 
        /// It is accepting losses in both performance and acoustics per the platform’s thermal solution.
        /// </summary>
        Battery     = 5,

        /// <summary>
        /// This mode places constraints for optimal cooling and performance for discrete graphics cards.  
        /// It can be used to cool the system while maintaining GPU performance.
        /// </summary>
        GraphicsOptimized = 6,
    }
}
