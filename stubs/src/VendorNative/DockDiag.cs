// Stand-in for the vendor's dock diagnostic wrapper library (namespace DockDiag), which the dock
// collector (046) calls to list the connected docks, their firmware versions and their ports. The
// wrapper and the dock driver behind it are not on this machine: every query throws
// DllNotFoundException, so the collector's error paths run; Cleanup and Dispose have nothing to
// release. The dock type and module type values are the dock firmware's and are not in the tree: the
// values below are plain distinct numbers, not the firmware's. Only the members that the collector
// uses are here.
namespace DockDiag
{
    public enum DockType : uint
    {
        DOCK_TYPE_SALOMON = 1,
        DOCK_TYPE_ATOMIC = 2,
        DOCK_TYPE_FISHER = 3,
        DOCK_TYPE_K2 = 4
    }

    public enum ModuleType : uint
    {
        CABLE_ID_ADAPTER = 1,
        CABLE_ID_45W_TBT = 2,
        CABLE_ID_45W = 3,
        CABLE_ID_130W_TBT = 4,
        CABLE_ID_130W_DP = 5,
        CABLE_ID_130W_UNIVERSAL = 6,
        CABLE_ID_240W_TRIN = 7,
        CABLE_ID_210W_DUAL_C = 8,
        CABLE_ID_130W_TBT4 = 9,
        K2_LOW_POWER_THRESHOLD = 10,
        LOW_POWER_THRESHOLD = 11,
        CABLE_ID_UNKNOWN = 12
    }

    public enum K2ModuleType : uint
    {
        MODULE_TYPE_NO_MODULE = 0,
        MODULE_TYPE_TBT = 1,
        MODULE_TYPE_130W_DP = 2,
        MODULE_TYPE_130W_UNIVERSAL = 3,
        MODULE_TYPE_210W_DUAL_C = 4,
        MODULE_TYPE_130W_TBT4 = 5,
        MODULE_TYPE_QI_CHARGER = 6,
        MODULE_TYPE_WIFI_RMM = 7,
        MODULE_ID_UNKNOWN = 8
    }

    public class DiagWrapper : IDisposable
    {
        private static Exception NoLibrary() => new DllNotFoundException("The dock diagnostic wrapper library is not on this machine");

        public string GetConfiguration() => throw NoLibrary();
        public int Enumerate(string serviceTag) => throw NoLibrary();
        public string GetMarketingName(string serviceTag) => throw NoLibrary();
        public string GetFirmwareVersion(string serviceTag) => throw NoLibrary();
        public string GetEcFirmwareVersion(string serviceTag) => throw NoLibrary();
        public string GetMstFirmwareVersion(string serviceTag) => throw NoLibrary();
        public string GetUsbGen1FirmwareVersion(string serviceTag) => throw NoLibrary();
        public string GetTbtFirmwareVersion(string serviceTag) => throw NoLibrary();
        public int GetModuleType(string serviceTag) => throw NoLibrary();
        public int GetPortStatus(string serviceTag) => throw NoLibrary();
        public bool IsPortPresent(string serviceTag, string portName) => throw NoLibrary();
        public bool IsPortEnumerationFailed(string serviceTag, string portName) => throw NoLibrary();
        public bool IsPortDeviceConnected(string serviceTag, string portName) => throw NoLibrary();
        public string GetPortConnectedDeviceName(string serviceTag, string portName) => throw NoLibrary();
        public bool IsPortWarning(string serviceTag, string portName) => throw NoLibrary();
        public ulong GetPortWarningType(string serviceTag, string portName) => throw NoLibrary();

        public void Cleanup() { }

        public void Dispose() { }
    }
}
