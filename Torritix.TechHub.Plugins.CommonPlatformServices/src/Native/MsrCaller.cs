// Stand-in for the vendor driver through which this plugin reads model-specific registers
// (MsrCaller), bound through a source generator whose input is not in the tree; it is here and not in
// stubs/ because it implements the plugin's IMsrCaller. The driver is not on this machine: every read
// throws DllNotFoundException, so the callers' error paths run.
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class MsrCaller : IMsrCaller
    {
        public MsrCaller(IDtpLog log) { Log = log; }

        public IDtpLog Log { get; }

        public long ReadMsr(int reg) => throw new DllNotFoundException("The MSR driver is not on this machine");
    }
}
