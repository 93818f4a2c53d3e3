using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Tells the architecture of the operating system, which on Arm64 Windows stays Arm64 even when
    /// this process runs emulated as x64.
    /// </summary>
    public static class OSArchitecture
    {
        public static Architecture GetOSArchitecture()
        {
            return RuntimeInformation.OSArchitecture;
        }
    }
}
