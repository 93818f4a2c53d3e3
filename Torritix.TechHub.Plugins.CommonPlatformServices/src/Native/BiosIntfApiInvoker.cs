// Stand-in for the vendor BiosIntf library (its invoker and the USB Type-C DACI buffer), which this
// plugin binds through a source generator whose input is not in the tree; it is here and not in
// stubs/ because it needs the plugin's types. The library is not on this machine: every call into it
// throws DllNotFoundException, so the callers' error paths run. The buffer only holds what callers
// pass. Only the members that the plugin uses are here.
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public struct MarshalBiosDataUSB
    {
        public TokenData tokenData;
        public USB_TYPE_C_PORT_INFO[] UsbTypeCPortInfo;
    }

    public class BiosIntfApiInvoker
    {
        private static Exception NoLibrary() => new DllNotFoundException("The BiosIntf library is not on this machine");

        public BiosIntfApiInvoker(IDtpLog log, bool useInternalLogger = true) { Log = log; UseInternalLogger = useInternalLogger; }

        public IDtpLog Log { get; }
        public bool UseInternalLogger { get; }

        public IntPtr CreateDiagsIntf() => throw NoLibrary();
        public BiosIntfStatus InitializeDiagsIntf(IntPtr diagsIntf) => throw NoLibrary();
        public void DeleteDiagsIntf(IntPtr diagsIntf) => throw NoLibrary();
        public BiosIntfStatus ExecuteDiags(IntPtr diagsIntf, IntPtr eax, ref uint eaxLen, IntPtr ebx, ref uint ebxLen, IntPtr ecx, ref uint ecxLen, IntPtr edx, ref uint edxLen) => throw NoLibrary();

        public IntPtr CreateBiosIntf() => throw NoLibrary();
        public BiosIntfStatus InitializeBiosIntf(IntPtr biosIntf) => throw NoLibrary();
        public void DeleteBiosIntf(IntPtr biosIntf) => throw NoLibrary();
        public BiosIntfStatus ExecuteDACI(IntPtr biosIntf, ushort cbClass, ushort cbSelect, ref MarshalBiosData biosData, string pwd, PwdType pwdType) => throw NoLibrary();
        public BiosIntfStatus ExecuteDACIUSB(IntPtr biosIntf, ushort cbClass, ushort cbSelect, ref MarshalBiosDataUSB biosData, string pwd, PwdType pwdType) => throw NoLibrary();
    }
}
