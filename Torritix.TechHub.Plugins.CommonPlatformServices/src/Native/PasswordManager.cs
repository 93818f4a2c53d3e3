// Stand-in for the vendor BIOS password interface (PasswordManager) that this plugin calls before a
// DACI call, bound through a source generator whose input is not in the tree; it is here and not in
// stubs/ because it takes the plugin's WmiDescriptor. The interface is not on this machine: every
// call throws DllNotFoundException, so the callers' error paths run.
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class PasswordManager
    {
        private static Exception NoInterface() => new DllNotFoundException("The BIOS password interface is not on this machine");

        public bool IsAdminPassworSet(WmiDescriptor wmiDescriptor) => throw NoInterface();
        public uint VerifyAdminPassword(WmiDescriptor wmiDescriptor, string password) => throw NoInterface();
    }
}
