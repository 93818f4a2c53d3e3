// Stand-in for the graphics vendor's native driver libraries that AMDDeviceLibraryExtra (001) calls
// into: the ADLX SDK library (amdadlx64.dll, its exported entry points and the native IADLX*
// interfaces it hands out) and the display library (atiadlxx.dll, its ADL2_* exports). The driver is
// not on this machine: loading either library throws DllNotFoundException, as on a machine without
// the driver, so no interface pointer or context is ever handed out and the callers' error paths run.
// Only the members that 001 calls are here; results are the native int codes (0 = success).
namespace adlx
{
    public static unsafe class AdlxLibrary
    {
        public const string FileName = "amdadlx64.dll";

        private static Exception NoLibrary() => new DllNotFoundException($"{FileName} is not on this machine");

        public static void* Load() => throw NoLibrary();
        public static void Free(void* module) { }

        public static int ADLXInitializeWithCallerAdl(ulong version, IADLXSystem** system, IADLMapping** mapping, void* adlContext) => throw NoLibrary();
        public static int ADLXTerminate() => throw NoLibrary();
        public static int ADLXQueryFullVersion(ulong* version) => throw NoLibrary();

        internal static int Call() => throw NoLibrary();
    }

    public static unsafe class AdlLibrary
    {
        public const string FileName = "atiadlxx.dll";

        private static Exception NoLibrary() => new DllNotFoundException($"{FileName} is not on this machine");

        public static void* Load() => throw NoLibrary();
        public static void Free(void* module) { }

        public static int ADL2_Main_ControlX2_Create(int enumConnectedAdapters, void** context) => throw NoLibrary();
        public static int ADL2_Main_Control_Destroy(void* context) => throw NoLibrary();
        public static int ADL2_Adapter_NumberOfAdapters_Get(void* context, int* count) => throw NoLibrary();
        public static int ADL2_Adapter_AdapterInfo_Get(void* context, void* buffer, int size) => throw NoLibrary();
        public static int ADL2_Adapter_ASICFamilyType_Get(void* context, int adapterIndex, int* asicTypes, int* valids) => throw NoLibrary();
        public static int ADL2_Overdrive_Caps(void* context, int adapterIndex, int* supported, int* enabled, int* version) => throw NoLibrary();
        public static int ADL2_OverdriveN_CapabilitiesX2_Get(void* context, int adapterIndex, void* capabilities) => throw NoLibrary();
        public static int ADL2_OverdriveN_SystemClocksX2_Get(void* context, int adapterIndex, void* levels) => throw NoLibrary();
        public static int ADL2_OverdriveN_PerformanceStatus_Get(void* context, int adapterIndex, void* status) => throw NoLibrary();
        public static int ADL2_OverdriveN_Temperature_Get(void* context, int adapterIndex, int temperatureType, int* temperature) => throw NoLibrary();
        public static int ADL2_OverdriveN_FanControl_Get(void* context, int adapterIndex, void* fanControl) => throw NoLibrary();
        public static int ADL2_Overdrive6_CurrentPower_Get(void* context, int adapterIndex, int powerType, int* currentValue) => throw NoLibrary();
        public static int ADL2_Overdrive8_Init_SettingX2_Get(void* context, int adapterIndex, int* capabilities, int* count, void** settings) => throw NoLibrary();
        public static int ADL2_Overdrive8_Current_SettingX2_Get(void* context, int adapterIndex, int* count, int** settings) => throw NoLibrary();
        public static int ADL2_New_QueryPMLogData_Get(void* context, int adapterIndex, void* pmLogData) => throw NoLibrary();
    }

    // The native interfaces: opaque, only ever seen through pointers that the library hands out.
    public unsafe struct IADLXSystem
    {
        public int GetGPUs(IADLXGPUList** gpus) => AdlxLibrary.Call();
        public int GetPerformanceMonitoringServices(IADLXPerformanceMonitoringServices** services) => AdlxLibrary.Call();
    }

    public struct IADLMapping { }

    public struct IADLXSystemPartner_V1 { }

    public unsafe struct IADLXGPUList
    {
        public uint Begin() => (uint)AdlxLibrary.Call();
        public uint End() => (uint)AdlxLibrary.Call();
        public int At(uint location, IADLXGPU** gpu) => AdlxLibrary.Call();
        public long Release() => AdlxLibrary.Call();
    }

    public unsafe struct IADLXGPU
    {
        public int Name(sbyte** name) => AdlxLibrary.Call();
        public int VendorId(sbyte** vendorId) => AdlxLibrary.Call();
        public int DeviceId(sbyte** deviceId) => AdlxLibrary.Call();
        public int SubSystemVendorId(sbyte** subSystemVendorId) => AdlxLibrary.Call();
        public int SubSystemId(sbyte** subSystemId) => AdlxLibrary.Call();
        public int Type(int* type) => AdlxLibrary.Call();
        public int PhysicalLocation(int* bus, int* device, int* function) => AdlxLibrary.Call();
        public long Release() => AdlxLibrary.Call();
    }

    public unsafe struct IADLXPerformanceMonitoringServices
    {
        public int GetSupportedGPUMetrics(IADLXGPU* gpu, IADLXGPUMetricsSupport** support) => AdlxLibrary.Call();
        public int GetCurrentGPUMetrics(IADLXGPU* gpu, IADLXGPUMetrics** metrics) => AdlxLibrary.Call();
        public long Release() => AdlxLibrary.Call();
    }

    public unsafe struct IADLXGPUMetricsSupport
    {
        public int IsSupportedGPUUsage(bool* supported) => AdlxLibrary.Call();
        public int IsSupportedGPUClockSpeed(bool* supported) => AdlxLibrary.Call();
        public int IsSupportedGPUVRAMClockSpeed(bool* supported) => AdlxLibrary.Call();
        public int IsSupportedGPUTemperature(bool* supported) => AdlxLibrary.Call();
        public int IsSupportedGPUPower(bool* supported) => AdlxLibrary.Call();
        public int IsSupportedGPUFanSpeed(bool* supported) => AdlxLibrary.Call();
        public int IsSupportedGPUVoltage(bool* supported) => AdlxLibrary.Call();
        public int GetGPUClockSpeedRange(int* min, int* max) => AdlxLibrary.Call();
        public int GetGPUVRAMClockSpeedRange(int* min, int* max) => AdlxLibrary.Call();
        public int GetGPUFanSpeedRange(int* min, int* max) => AdlxLibrary.Call();
        public long Release() => AdlxLibrary.Call();
    }

    public unsafe struct IADLXGPUMetrics
    {
        public int GPUUsage(double* value) => AdlxLibrary.Call();
        public int GPUClockSpeed(int* value) => AdlxLibrary.Call();
        public int GPUVRAMClockSpeed(int* value) => AdlxLibrary.Call();
        public int GPUTemperature(double* value) => AdlxLibrary.Call();
        public int GPUPower(double* value) => AdlxLibrary.Call();
        public int GPUFanSpeed(int* value) => AdlxLibrary.Call();
        public int GPUVoltage(int* value) => AdlxLibrary.Call();
        public long Release() => AdlxLibrary.Call();
    }
}
