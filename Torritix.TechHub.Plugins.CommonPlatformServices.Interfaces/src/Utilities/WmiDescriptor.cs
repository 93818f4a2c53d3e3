/*
 * Holds WMI descriptor fields. The defaults are false, empty strings, and -1 for Version and
 * BufferLength until they are set.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class WmiDescriptor
    {
        public bool IsInitialized { get; set; }
        public string Vendor { get; set; } = String.Empty;
        public string Signature { get; set; } = String.Empty;
        public int Version { get; set; } = -1;
        public int BufferLength { get; set; } = -1;
    }
}
