namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.USTT
{
    /// <summary>
    /// Defines thermal mode.
    /// </summary>
    public enum ThermalMode : uint
    {
        /// <summary>
        /// Default thermal mode
        /// </summary>
        Optimized = 0x01,

        /// <summary>
        /// Cool thermal mode
        /// </summary>
        Cool = 0x02,

        /// <summary>
        /// Quiet thermal mode
        /// </summary>
        Quiet = 0x03,

        /// <summary>
        /// Performance thermal mode
        /// </summary>
        Performance = 0x04,

        /// <summary>
        /// Battery thermal mode
        /// </summary>
        Battery = 0x05,

        /// <summary>
        /// Graphics optimized thermal mode.
        /// </summary>
        GraphicsOptimized = 0x06,
    }
}
