using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Possible Fingerprint device types
    /// </summary>
    [SuppressMessage("Naming", "CA1720:Identifier contains type name", Justification = "<Pending>")]
    public enum TELEMETRY_FP_TYPES : byte
    {
        /// <summary>
        /// CrossMatch device.
        /// </summary>
        TELEMETRY_FP_TYPE_CROSSMATCH = 0,

        /// <summary>
        /// Synaptics device.
        /// </summary>
        TELEMETRY_FP_TYPE_SYNAPTICS = 1,

        /// <summary>
        /// Goodix device.
        /// </summary>
        TELEMETRY_FP_TYPE_GOODIX = 2,

        /// <summary>
        /// FPC device.
        /// </summary>
        TELEMETRY_FP_TYPE_FPC = 3,

        /// <summary>
        /// Elan device.
        /// </summary>
        TELEMETRY_FP_TYPE_ELAN = 4,

        /// <summary>
        /// Unknown device.
        /// </summary>
        TELEMETRY_FP_TYPE_UNKNOWN = 0xff,
    }
}
