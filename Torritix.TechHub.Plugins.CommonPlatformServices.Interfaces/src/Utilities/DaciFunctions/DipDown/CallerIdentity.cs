namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.DipDown
{
    /// <summary>
    /// Caller identity.
    /// </summary>
    public enum CallerIdentity : byte
    {
        /// <summary>
        /// MVP 1.0
        /// </summary>
        iDiagsMvp1_0 = 0x01,

        /// <summary>
        /// MVP 1.1
        /// </summary>
        iDiagsMvp1_1 = 0x02,
    }
}
