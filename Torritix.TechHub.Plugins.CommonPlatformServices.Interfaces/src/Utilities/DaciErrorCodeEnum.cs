using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Defines DACI error code enums.
    /// </summary>
    public enum DaciErrorCodeEnum : UInt32
    {
        /// <summary>
        /// No Error.
        /// </summary>
        NoError = 0,

        /// <summary>
        /// Interface buffer too small.
        /// </summary>
        InterfaceBufferTooSmall = 0xfffffffa,

        /// <summary>
        /// Interface buffer format error.
        /// </summary>
        InterfaceBufferFormatError = 0xfffffffb,

        /// <summary>
        /// SMI parameter error (cbRes2 tells the rejected field); the tree gives no code for it, so
        /// it takes the free one in this range.
        /// </summary>
        SmiParamError = 0xfffffffc,

        /// <summary>
        /// Interface not executed.
        /// </summary>
        InterfaceNotExecuted = 0xfffffffd,

        /// <summary>
        /// Interface function not supported.
        /// </summary>
        InterfaceFunctionNotSupported = 0xfffffffe,

        /// <summary>
        /// Interface error.
        /// </summary>
        InterfaceError = 0xffffffff,
    }
}
