// Stand-in for the vendor DockAPI library, which the CommonPlatformServices plugin binds through a
// source generator whose input is not in the tree. The library is not on this machine: every call
// into it throws DllNotFoundException, so the callers' error paths run. Only the members that the
// plugin uses are here.
namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class DockApiInvoker
    {
        private static Exception NoLibrary() => new DllNotFoundException("The DockAPI library is not on this machine");

        public DockApiInvoker(object log, bool useInternalLogger = true) { Log = log; UseInternalLogger = useInternalLogger; }

        public object Log { get; }
        public bool UseInternalLogger { get; }

        public int GetDockDataString(byte[] buffer, ref uint bufferLength, System.Text.StringBuilder dockData, uint dockDataLength) => throw NoLibrary();
        public int GetDockInfoString(ref byte firmwaresCount, byte[] buffer, System.Text.StringBuilder dockInfo, uint dockInfoLength) => throw NoLibrary();
        public int GetDockTelemetryData(byte[] buffer) => throw NoLibrary();
    }
}
