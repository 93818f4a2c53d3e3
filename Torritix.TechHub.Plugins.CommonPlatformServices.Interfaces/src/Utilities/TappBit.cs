namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Tapp bit.
    /// </summary>
    public enum TappBit
    {
        /// <summary>
        /// Unset
        /// </summary>
        Unset,

        /// <summary>
        /// Set
        /// </summary>
        Set,

        /// <summary>
        /// Invalid
        /// </summary>
        Invalid,
    }
}
