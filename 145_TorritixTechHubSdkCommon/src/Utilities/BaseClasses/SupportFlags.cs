using System;

namespace Torritix.TechHub.Sdk.Common.Utilities.BaseClasses
{
    /// <summary>
    /// Enumeration of the flags that describe the support available to a plugin
    /// </summary>
    [Flags]
    public enum SupportFlags
    {
        /// <summary>
        /// Flag values are distinct bits so they can be combined, for example Streaming |
        /// Registration equals 3.
        /// </summary>
        None = 0,

        Streaming = 1 << 0,

        Registration = 1 << 1
    }
}
