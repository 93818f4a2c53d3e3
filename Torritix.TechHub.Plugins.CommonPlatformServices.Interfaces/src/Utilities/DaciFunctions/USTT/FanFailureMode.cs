namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.USTT
{
    /// <summary>
    /// Defines fan failure mode.
    /// </summary>
    public enum FanFailureMode : uint
    {
        /// <summary>
        /// No fan failure.
        /// </summary>
        NoFailure = 0x00,

        /// <summary>
        /// Catastrophic fan failure.
        /// </summary>
        CatastrophicFanFailure = 0x01,

        /// <summary>
        /// Minimal fan failure.
        /// </summary>
        MinimalFanFailure = 0x02,
    }
}
