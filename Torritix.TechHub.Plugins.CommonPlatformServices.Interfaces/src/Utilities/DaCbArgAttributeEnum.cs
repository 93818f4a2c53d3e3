using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines DaC Arg attribute enums.
    /// </summary>
    public enum DaCbArgAttributeEnum : UInt32
    {
        /// <summary>
        /// No argument is an address: the result comes back in the cbRes values
        /// </summary>
        GetResult = 0x00000000,

        /// <summary>
        /// Defines arg attribute cbArg1 address byte
        /// </summary>
        ArgAttribCbarg1AddressByte = 0x00000001,

        /// <summary>
        /// Defines arg attribute cbArg2 address byte
        /// </summary>
        ArgAttribCbarg2AddressByte = 0x00000100,

        /// <summary>
        /// Defines arg attribute cbArg3 address byte
        /// </summary>
        ArgAttribCbarg3AddressByte = 0x00010000,

        /// <summary>
        /// Defines arg attribute cbArg4 address byte
        /// </summary>
        ArgAttribCbarg4AddressByte = 0x01000000,
    }
}
