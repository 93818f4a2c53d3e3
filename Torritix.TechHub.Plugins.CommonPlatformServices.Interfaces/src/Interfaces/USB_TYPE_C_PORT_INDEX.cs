namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Type C Port Index.
    /// </summary>
    public enum USB_TYPE_C_PORT_INDEX : uint
    {
        /// <summary>
        /// Port Index 0.
        /// </summary>
        TypeCPortIndex_0 = 0,

        /// <summary>
        /// Port Index 1.
        /// </summary>
        TypeCPortIndex_1 = 1,

        /// <summary>
        /// Port Index 2.
        /// </summary>
        TypeCPortIndex_2 = 2,

        /// <summary>
        /// Port Index 3.
        /// </summary>
        TypeCPortIndex_3 = 3,

        /// <summary>
        /// Port Index 4.
        /// </summary>
        TypeCPortIndex_4 = 4,

        /// <summary>
        /// Port Index 5.
        /// </summary>
        TypeCPortIndex_5 = 5,

        /// <summary>
        /// Port Index 6.
        /// </summary>
        TypeCPortIndex_6 = 6,

        /// <summary>
        /// Port Index 7.
        /// </summary>
        TypeCPortIndex_7 = 7,
    }
}
