using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// The graphics vendor's driver API (NVAPI), bound at run time: its library is loaded, initialized, and
    /// each function is asked for through the library's query entry point by its id. Where the library or the
    /// driver is missing, <see cref="IsAvailable"/> is false, <see cref="FailureReason"/> says why and every
    /// function stays null; the two name readers then answer <see cref="NvStatus.LibraryNotFound"/>.
    /// </summary>
    public sealed class NvidiaGraphicApi
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate IntPtr QueryInterfaceDelegate(uint id);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate NvStatus InitializeDelegate();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus EnumPhysicalGPUsDelegate([Out] NvPhysicalGpuHandle[] gpuHandles, out int gpuCount);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus EnumNvidiaDisplayHandleDelegate(int index, ref NvDisplayHandle displayHandle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetPhysicalGPUsFromDisplayDelegate(NvDisplayHandle displayHandle, [Out] NvPhysicalGpuHandle[] gpuHandles, out uint gpuCount);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetDisplayDriverMemoryInfoDelegate(NvDisplayHandle displayHandle, ref NvDisplayDriverMemoryInfo memoryInfo);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetAllClockFrequenciesDelegate(NvPhysicalGpuHandle gpuHandle, ref NvGpuClockFrequencies frequencies);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetAllClocksDelegate(NvPhysicalGpuHandle gpuHandle, ref NvClocks clocks);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetDynamicPstatesInfoExDelegate(NvPhysicalGpuHandle gpuHandle, ref NvDynamicPstatesInfoEx info);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetDynamicPstatesInfoDelegate(NvPhysicalGpuHandle gpuHandle, ref NvDynamicPstatesInfo info);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetThermalSettingsDelegate(NvPhysicalGpuHandle gpuHandle, int sensorIndex, ref NvGPUThermalSettings settings);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetCoolerSettingsDelegate(NvPhysicalGpuHandle gpuHandle, uint coolerIndex, ref NvGPUCoolerSettings settings);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus ClientFanCoolersGetStatusDelegate(NvPhysicalGpuHandle gpuHandle, ref NvFanCoolersStatus status);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetBusIdDelegate(NvPhysicalGpuHandle gpuHandle, out uint busId);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate NvStatus GetDriverAndBranchVersionDelegate(ref uint driverVersion, [MarshalAs(UnmanagedType.LPStr)] StringBuilder branch);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate NvStatus GetShortStringDelegate(NvPhysicalGpuHandle gpuHandle, [MarshalAs(UnmanagedType.LPStr)] StringBuilder text);

        /// <summary>NVAPI_SHORT_STRING_MAX: the name readers' buffers hold 64 characters.</summary>
        private const int ShortStringMax = 64;

        private readonly GetShortStringDelegate? _getFullName;
        private readonly GetShortStringDelegate? _getVbiosVersionString;

        public NvidiaGraphicApi()
        {
            var libraryName = Environment.Is64BitProcess ? "nvapi64.dll" : "nvapi.dll";
            if (!NativeLibrary.TryLoad(libraryName, typeof(NvidiaGraphicApi).Assembly, null, out var library))
            {
                FailureReason = $"{libraryName} cannot be loaded";
                return;
            }

            if (!NativeLibrary.TryGetExport(library, "nvapi_QueryInterface", out var queryInterfaceAddress))
            {
                FailureReason = $"{libraryName} has no nvapi_QueryInterface";
                return;
            }

            var queryInterface = Marshal.GetDelegateForFunctionPointer<QueryInterfaceDelegate>(queryInterfaceAddress);
            T? Get<T>(uint id) where T : Delegate
            {
                var address = queryInterface(id);
                return address == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer<T>(address);
            }

            var initialize = Get<InitializeDelegate>(0x0150E828);
            var status = initialize?.Invoke() ?? NvStatus.NoImplementation;
            if (status != NvStatus.Ok)
            {
                FailureReason = $"NvAPI_Initialize returned {status}";
                return;
            }

            NvAPI_EnumPhysicalGPUs = Get<EnumPhysicalGPUsDelegate>(0xE5AC921F);
            NvAPI_EnumNvidiaDisplayHandle = Get<EnumNvidiaDisplayHandleDelegate>(0x9ABDD40D);
            NvAPI_GetPhysicalGPUsFromDisplay = Get<GetPhysicalGPUsFromDisplayDelegate>(0x34EF9506);
            NvAPI_GetDisplayDriverMemoryInfo = Get<GetDisplayDriverMemoryInfoDelegate>(0x774AA982);
            NvAPI_Gpu_GetAllClockFrequencies = Get<GetAllClockFrequenciesDelegate>(0xDCB616C3);
            NvAPI_GPU_GetAllClocks = Get<GetAllClocksDelegate>(0x1BD69F49);
            NvAPI_GPU_GetDynamicPstatesInfoEx = Get<GetDynamicPstatesInfoExDelegate>(0x60DED2ED);
            NvAPI_GPU_GetDynamicPstatesInfo = Get<GetDynamicPstatesInfoDelegate>(0x189A1FDF);
            NvAPI_GPU_GetThermalSettings = Get<GetThermalSettingsDelegate>(0xE3640A56);
            NvAPI_GPU_GetCoolerSettings = Get<GetCoolerSettingsDelegate>(0xDA141340);
            NvAPI_GPU_ClientFanCoolersGetStatus = Get<ClientFanCoolersGetStatusDelegate>(0x35AED5E8);
            NvAPI_GPU_GetBusId = Get<GetBusIdDelegate>(0x1BE0B8E5);
            NvAPI_SYS_GetDriverAndBranchVersion = Get<GetDriverAndBranchVersionDelegate>(0x2926AAAD);
            _getFullName = Get<GetShortStringDelegate>(0xCEEE8E9F);
            _getVbiosVersionString = Get<GetShortStringDelegate>(0xA561FD7D);
            IsAvailable = true;
        }

        public bool IsAvailable { get; }

        public string? FailureReason { get; }

        public EnumPhysicalGPUsDelegate? NvAPI_EnumPhysicalGPUs { get; }
        public EnumNvidiaDisplayHandleDelegate? NvAPI_EnumNvidiaDisplayHandle { get; }
        public GetPhysicalGPUsFromDisplayDelegate? NvAPI_GetPhysicalGPUsFromDisplay { get; }
        public GetDisplayDriverMemoryInfoDelegate? NvAPI_GetDisplayDriverMemoryInfo { get; }
        public GetAllClockFrequenciesDelegate? NvAPI_Gpu_GetAllClockFrequencies { get; }
        public GetAllClocksDelegate? NvAPI_GPU_GetAllClocks { get; }
        public GetDynamicPstatesInfoExDelegate? NvAPI_GPU_GetDynamicPstatesInfoEx { get; }
        public GetDynamicPstatesInfoDelegate? NvAPI_GPU_GetDynamicPstatesInfo { get; }
        public GetThermalSettingsDelegate? NvAPI_GPU_GetThermalSettings { get; }
        public GetCoolerSettingsDelegate? NvAPI_GPU_GetCoolerSettings { get; }
        public ClientFanCoolersGetStatusDelegate? NvAPI_GPU_ClientFanCoolersGetStatus { get; }
        public GetBusIdDelegate? NvAPI_GPU_GetBusId { get; }
        public GetDriverAndBranchVersionDelegate? NvAPI_SYS_GetDriverAndBranchVersion { get; }

        // Each structure is versioned as the driver expects it: its size in the low word, its version above.
        private static uint Version<T>(int version) where T : struct => (uint)(Marshal.SizeOf<T>() | (version << 16));

        public uint DisplayDriverMemoryInfoVer { get; } = Version<NvDisplayDriverMemoryInfo>(2);
        public uint GpuClockFrequenciesVer { get; } = Version<NvGpuClockFrequencies>(3);
        public uint GpuClocksVer { get; } = Version<NvClocks>(2);
        public uint GpuDynamicPstatesInfoExVer { get; } = Version<NvDynamicPstatesInfoEx>(1);
        public uint GpuDynamicPstatesInfoVer { get; } = Version<NvDynamicPstatesInfo>(1);
        public uint GpuThermalSettingsVer { get; } = Version<NvGPUThermalSettings>(2);
        public uint GpuCoolerSettingsVer { get; } = Version<NvGPUCoolerSettings>(2);
        public uint GpuFanCoolersStatusVer { get; } = Version<NvFanCoolersStatus>(1);

        public NvStatus NvAPI_GPU_GetFullName(NvPhysicalGpuHandle gpuHandle, out string? name) => GetShortString(_getFullName, gpuHandle, out name);

        public NvStatus NvAPI_GPU_GetVbiosVersionString(NvPhysicalGpuHandle gpuHandle, out string? version) => GetShortString(_getVbiosVersionString, gpuHandle, out version);

        private static NvStatus GetShortString(GetShortStringDelegate? function, NvPhysicalGpuHandle gpuHandle, out string? text)
        {
            text = null;
            if (function == null)
            {
                return NvStatus.LibraryNotFound;
            }

            var buffer = new StringBuilder(ShortStringMax);
            var status = function(gpuHandle, buffer);
            if (status == NvStatus.Ok)
            {
                text = buffer.ToString();
            }

            return status;
        }
    }

    public enum NvStatus
    {
        Ok = 0,
        Error = -1,
        LibraryNotFound = -2,
        NoImplementation = -3,
        ApiNotInitialized = -4,
        InvalidArgument = -5,
        NvidiaDeviceNotFound = -6,
        EndEnumeration = -7,
        InvalidHandle = -8,
        IncompatibleStructVersion = -9,
        HandleInvalidated = -10,
        NotSupported = -104,
    }

    [Flags]
    public enum NvThermalTarget
    {
        None = 0,
        Gpu = 1,
        Memory = 2,
        PowerSupply = 4,
        Board = 8,
        VisualComputingBoard = 9,
        VisualComputingInlet = 10,
        VisualComputingOutlet = 11,
        All = 15,
        Unknown = -1,
    }

    public enum NvThermalController
    {
        None = 0,
        GpuInternal,
        Adm1032,
        Max6649,
        Max1617,
        Lm99,
        Lm89,
        Lm64,
        Adt7473,
        SBMax6649,
        VbiosEvt,
        OS,
        Unknown = -1,
    }

    [Flags]
    public enum NvCoolerTarget
    {
        None = 0,
        Gpu = 1,
        Memory = 2,
        PowerSupply = 4,
        All = 7,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvPhysicalGpuHandle
    {
        private readonly IntPtr _handle;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvDisplayHandle
    {
        private readonly IntPtr _handle;
    }

    /// <summary>NV_DISPLAY_DRIVER_MEMORY_INFO: dedicated, available dedicated, system, shared and currently available memory, in KB.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NvDisplayDriverMemoryInfo
    {
        public uint Version;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public uint[] Values;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvGpuClockFrequenciesDomain
    {
        /// <summary>The present flag in bit 0.</summary>
        public uint IsPresent;
        public uint Frequency;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvGpuClockFrequencies
    {
        public uint Version;
        /// <summary>The clock type (current, base or boost) in the low four bits.</summary>
        public uint ClockType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public NvGpuClockFrequenciesDomain[] FrequentDomains;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvClocks
    {
        public uint Version;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 288)]
        public uint[] Clock;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvUtilizationDomainEx
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool Present;
        public uint Percentage;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvDynamicPstatesInfoEx
    {
        public uint Version;
        public uint Flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public NvUtilizationDomainEx[] UtilizationDomains;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvUtilizationDomain
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool Present;
        public int Percentage;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvDynamicPstatesInfo
    {
        public uint Version;
        public uint Flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public NvUtilizationDomain[] UtilizationDomains;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvSensor
    {
        public NvThermalController Controller;
        public uint DefaultMinTemp;
        public uint DefaultMaxTemp;
        public uint CurrentTemp;
        public NvThermalTarget Target;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvGPUThermalSettings
    {
        public uint Version;
        public uint Count;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public NvSensor[] Sensor;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvCooler
    {
        public int Type;
        public int Controller;
        public int DefaultMin;
        public int DefaultMax;
        public int CurrentMin;
        public int CurrentMax;
        public int CurrentLevel;
        public int DefaultPolicy;
        public int CurrentPolicy;
        public int Target;
        public int ControlType;
        public int Active;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvGPUCoolerSettings
    {
        public uint Version;
        public uint Count;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public NvCooler[] Cooler;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvFanCoolersStatusItem
    {
        public uint CoolerId;
        public uint CurrentRpm;
        public uint CurrentMinLevel;
        public uint CurrentMaxLevel;
        public uint CurrentLevel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public uint[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NvFanCoolersStatus
    {
        public uint Version;
        public uint Count;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public ulong[] Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public NvFanCoolersStatusItem[] Items;
    }
}
