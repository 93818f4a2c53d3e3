// Stand-in for the Broadcom Control Vault telemetry library (bcmBIPDll.dll), which the
// CommonPlatformServices plugin binds through a source generator whose input is not in the tree.
// The library is not on this machine: every call into it throws DllNotFoundException, so the
// callers' error paths run; Uninitialize, which the plugin's finalizer calls whether or not Initialize ran,
// has nothing to release. Only the members that the plugin uses are here.
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public interface IControlVaultTelemetryBroadcomApi
    {
        bool Initialize();
        void Uninitialize();
        bool GetControlVaultFirmwareVersion(int bufferSize, IntPtr buffer);
        bool ReadTelemetryData(IntPtr buffer, ref uint dataSize, ref byte bufferOverflow);
        bool StartTelemetryLogs();
        bool StopTelemetryLogs();
    }

    public class ControlVaultTelemetryBroadcomApi : IControlVaultTelemetryBroadcomApi
    {
        private static Exception NoLibrary() => new DllNotFoundException("bcmBIPDll.dll is not on this machine");

        public ControlVaultTelemetryBroadcomApi(object log) { Log = log; }

        public object Log { get; }

        public bool Initialize() => throw NoLibrary();
        public void Uninitialize() { }
        public bool GetControlVaultFirmwareVersion(int bufferSize, IntPtr buffer) => throw NoLibrary();
        public bool ReadTelemetryData(IntPtr buffer, ref uint dataSize, ref byte bufferOverflow) => throw NoLibrary();
        public bool StartTelemetryLogs() => throw NoLibrary();
        public bool StopTelemetryLogs() => throw NoLibrary();
    }
}
