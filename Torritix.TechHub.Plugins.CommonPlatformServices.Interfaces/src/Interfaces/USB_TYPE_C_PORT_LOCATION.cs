namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Type C Port Location.
    /// </summary>
    public enum USB_TYPE_C_PORT_LOCATION : uint
    {
        /// <summary>
        /// Port not Avalibale.
        /// </summary>
        PORT_NONE = 0,

        /// <summary>
        /// Left Side Port.
        /// </summary>
        LEFT_SIDE_PORT = 1,

        /// <summary>
        /// Left Side Front Port.
        /// </summary>
        LEFT_SIDE_FRONT_PORT = 2,

        /// <summary>
        /// Left Side Rear Port.
        /// </summary>
        LEFT_SIDE_REAR_PORT = 3,

        /// <summary>
        /// Right Side Port.
        /// </summary>
        RIGHT_SIDE_PORT = 4,

        /// <summary>
        /// Right Side Front Port.
        /// </summary>
        RIGHT_SIDE_FRONT_PORT = 5,

        /// <summary>
        /// Right Side Rear Port.
        /// </summary>
        RIGHT_SIDE_REAR_PORT = 6,

        /// <summary>
        /// Rear Side Left Port.
        /// </summary>
        REAR_SIDE_LEFT_PORT = 7,

        /// <summary>
        /// Rear Side Right Port.
        /// </summary>
        REAR_SIDE_RIGHT_PORT = 8,
    }
}
