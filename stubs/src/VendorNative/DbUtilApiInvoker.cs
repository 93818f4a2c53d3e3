// Stand-in for the vendor DbUtil driver library (DbUtilApiInvoker and its message types), which the
// CommonPlatformServices plugin binds through a source generator whose input is not in the tree.
// The driver is not on this machine: every call into it throws DllNotFoundException, so the callers'
// error paths run. The types only hold what callers pass; the status values are the driver's and are
// not in the tree (0 = success here). Only the members that the plugin uses are here.
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public enum DBUL_STATUS { OS_TORRITIX_NO_ERROR = 0 }

    public struct DBU2_CPU_REGS { public ulong RAX; public ulong RBX; public ulong RCX; public ulong RDX; }

    public struct DBU2_SMI { public DBU2_CPU_REGS CpuRegs; public uint IoSize; }

    public class DbUtilApiInvoker
    {
        private static Exception NoDriver() => new DllNotFoundException("The DbUtil driver is not on this machine");

        public DbUtilApiInvoker(object log, bool useInternalLogger = true) { Log = log; UseInternalLogger = useInternalLogger; }

        public object Log { get; }
        public bool UseInternalLogger { get; }

        public int ReadSwSmi(ref DBU2_SMI msg, IntPtr buffer, ref DBUL_STATUS status) => throw NoDriver();
        public int ReadCpuMmio32(int offset, ref int value, ref DBUL_STATUS status) => throw NoDriver();
        public int ReadCpuMmio64(int offset, ref long value, ref DBUL_STATUS status) => throw NoDriver();
    }
}
