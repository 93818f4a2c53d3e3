namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// Numeric values are fixed and may be stored or sent elsewhere, so never renumber them. 0
    /// means "pick by priority" and is not a real channel.
    /// </summary>
    public enum SupportedDataRetrievalInterface : int
    {
        ByPriority = 0,
        A3SwSmi = 1,
        A3Wmi = 2,
        EcIo = 3,
        EcMmIo = 4,
        OsApi = 5,
        Msr = 6,
        CpuMmio = 7,
        BiosIntf = 8,
        Ipf = 9,

        ECIO = EcIo,

        ECMMIO = EcMmIo,

        /// <summary>
        /// The BIOS calling interface (DACI), whose calls go through the software SMI.
        /// </summary>
        DACI = A3SwSmi
    }
}
