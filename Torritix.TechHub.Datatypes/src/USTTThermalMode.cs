using Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes
{
    /// <summary>
    /// USTT Thermal Mode
    /// </summary>
    public enum USTTThermalMode
    {
        /// <summary>
        /// Unknown State
        /// </summary>
        [OriginalName("UNKNOWN")]
        Unknown = 0,

        /// <summary>
        /// Optimized mode
        /// </summary>
        [OriginalName("OPTIMIZED")]
        Optimized = 1,

        /// <summary>
        /// Focus on minimal case temperatures, performance will likely need to be reduced.
        /// </summary>
        [OriginalName("COOL")]
        Cool = 2,

        /// <summary>
        /// Focus on minimal acoustic, performance will likely need to be reduced.
        /// </summary>
        [OriginalName("QUIET")]
        Quiet = 3,

        /// <summary>
        /// Focus on elevated performance at the cost of higher system noise and case temperature.
        /// </summary>
        [OriginalName("PERFORMANCE")]
        Performance = 4,

        /// <summary>
        /// The modes past Performance: the BIOS's battery and graphics modes, numbered as the platform
        /// services' ThermalMode, and the modes that the thermal collector reads from the BIOS bits;
        /// their numbers are new.
        /// </summary>
        [OriginalName("BATTERY")]
        Battery = 5,

        [OriginalName("GRAPHICS_OPTIMIZED")]
        GraphicsOptimized = 6,

        [OriginalName("NOT_SUPPORTED")]
        NotSupported = 7,

        [OriginalName("BALANCED")]
        Balanced = 8,

        [OriginalName("COOL_BOTTOM")]
        CoolBottom = 9
    }
}
