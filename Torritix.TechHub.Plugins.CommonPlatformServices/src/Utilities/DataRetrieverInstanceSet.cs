using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// The object for containing all instances
    /// </summary>
    public class DataRetrieverInstanceSet
    {
        /// <summary>
        /// The Wmi instance.
        /// </summary>
        public object? WmiInstance;

        /// <summary>
        /// The SwSmi instance.
        /// </summary>
        public object? SwSmiInstance;

        /// <summary>
        /// The EC RAM access instance.
        /// </summary>
        public object? EcRamAccessInstance;

        /// <summary>
        /// The OsApi instance.
        /// </summary>
        public object? OsApiInstance;

        /// <summary>
        /// The MSR TAPP instance.
        /// </summary>
        public object? MsrTappInstance;

        /// <summary>
        /// The CPU MMIO TAPP instance.
        /// </summary>
        public object? CpuMmioTappInstance;

        /// <summary>
        /// The EC MMIO instance.
        /// </summary>
        public object? ECMmioInstance;

        /// <summary>
        /// The BiosIntf instance.
        /// </summary>
        public object? BiosIntfInstance;

        /// <summary>
        /// The IPF instance.
        /// </summary>
        public object? IpfInstance;
    }
}
