using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// The object for containing all methods
    /// </summary>
    public class DataRetrieverMethodsSet : IDataRetrieverMethodsSet
    {
        /// <summary>
        /// Gets or sets the Wmi Caller.
        /// </summary>
        public IA3Caller? WmiCaller { get; set; }

        /// <summary>
        /// Gets or sets the SwSmi Caller.
        /// </summary>
        public IA3Caller? SwSmiCaller { get; set; }

        /// <summary>
        /// Gets or sets the ec ram accessor.
        /// </summary>
        public IEcRamAccess? EcRamAccessor { get; set; }

        /// <summary>
        /// Gets or sets the OsApi Caller.
        /// </summary>
        public IOsApiCaller? OsApiCaller { get; set; }

        /// <summary>
        /// Gets or sets the ec mmio caller.
        /// </summary>
        public IMmioCaller? EcMmioCaller { get; set; }

        /// <summary>
        /// Gets or sets the BiosIntf Caller.
        /// </summary>
        public IA3Caller? BiosIntfCaller { get; set; }

        /// <summary>
        /// Gets or sets the IPF Caller.
        /// </summary>
        public IIntelIpfClient? IpfCaller { get; set; }

        /// <summary>
        /// Caller for MSR TAPP reads.
        /// </summary>
        public IMsrTapp? MsrTappCaller { get; set; }

        /// <summary>
        /// Caller for CPU MMIO TAPP reads.
        /// </summary>
        public ICpuMmioTapp? CpuMmioTappCaller { get; set; }
    }
}
