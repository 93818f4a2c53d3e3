using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PInvoke
{
    public static partial class PowerProfile
    {
        /// <summary>The status that CallNtPowerInformation returns on success.</summary>
        public const uint STATUS_SUCCESS = 0;

        /// <summary>The power information levels that the project asks CallNtPowerInformation for.</summary>
        public enum POWER_INFORMATION_LEVEL
        {
            SystemPowerPolicyAc = 0,
            SystemPowerPolicyDc = 1,
        }

        /// <summary>An action that the system takes on a power event.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PowerActionPolicy
        {
            public int Action;
            public uint Flags;
            public uint EventCode;
        }

        /// <summary>A battery level and the action taken at it.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemPowerLevel
        {
            [MarshalAs(UnmanagedType.U1)]
            public bool Enable;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] Spare;
            public uint BatteryLevel;
            public PowerActionPolicy PowerPolicy;
            public int MinSystemState;
        }

        /// <summary>The power policy of one power source; the timeouts are in seconds.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemPowerPolicy
        {
            public uint Revision;
            public PowerActionPolicy PowerButton;
            public PowerActionPolicy SleepButton;
            public PowerActionPolicy LidClose;
            public int LidOpenWake;
            public uint Reserved;
            public PowerActionPolicy Idle;
            public uint IdleTimeout;
            public byte IdleSensitivity;
            public byte DynamicThrottle;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] Spare2;
            public int MinSleep;
            public int MaxSleep;
            public int ReducedLatencySleep;
            public uint WinLogonFlags;
            public uint Spare3;
            public uint DozeS4Timeout;
            public uint BroadcastCapacityResolution;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public SystemPowerLevel[] DischargePolicy;
            public uint VideoTimeout;
            [MarshalAs(UnmanagedType.U1)]
            public bool VideoDimDisplay;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public uint[] VideoReserved;
            public uint SpindownTimeout;
            [MarshalAs(UnmanagedType.U1)]
            public bool OptimizeForPower;
            public byte FanThrottleTolerance;
            public byte ForcedThrottle;
            public byte MinThrottle;
            public PowerActionPolicy OverThrottled;
        }

        /// <summary>A battery's reporting granularity and capacity.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BatteryReportingScale
        {
            public uint Granularity;
            public uint Capacity;
        }

        /// <summary>The power capabilities of the system: its sleep states and power hardware.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemPowerCapabilities
        {
            [MarshalAs(UnmanagedType.U1)] public bool PowerButtonPresent;
            [MarshalAs(UnmanagedType.U1)] public bool SleepButtonPresent;
            [MarshalAs(UnmanagedType.U1)] public bool LidPresent;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS1;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS2;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS3;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS4;
            [MarshalAs(UnmanagedType.U1)] public bool SystemS5;
            [MarshalAs(UnmanagedType.U1)] public bool HiberFilePresent;
            [MarshalAs(UnmanagedType.U1)] public bool FullWake;
            [MarshalAs(UnmanagedType.U1)] public bool VideoDimPresent;
            [MarshalAs(UnmanagedType.U1)] public bool ApmPresent;
            [MarshalAs(UnmanagedType.U1)] public bool UpsPresent;
            [MarshalAs(UnmanagedType.U1)] public bool ThermalControl;
            [MarshalAs(UnmanagedType.U1)] public bool ProcessorThrottle;
            public byte ProcessorMinThrottle;
            public byte ProcessorMaxThrottle;
            [MarshalAs(UnmanagedType.U1)] public bool FastSystemS4;
            [MarshalAs(UnmanagedType.U1)] public bool Hiberboot;
            [MarshalAs(UnmanagedType.U1)] public bool WakeAlarmPresent;
            [MarshalAs(UnmanagedType.U1)] public bool AoAc;
            [MarshalAs(UnmanagedType.U1)] public bool DiskSpinDown;
            public byte HiberFileType;
            [MarshalAs(UnmanagedType.U1)] public bool AoAcConnectivitySupported;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] Spare3;
            [MarshalAs(UnmanagedType.U1)] public bool SystemBatteriesPresent;
            [MarshalAs(UnmanagedType.U1)] public bool BatteriesAreShortTerm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public BatteryReportingScale[] BatteryScale;
            public int AcOnLineWake;
            public int SoftLidWake;
            public int RtcWake;
            public int MinDeviceWakeState;
            public int DefaultLowLatencyWake;
        }

        [DllImport("powrprof.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetPwrCapabilities(out SystemPowerCapabilities capabilities);

        [DllImport("powrprof.dll")]
        public static extern uint CallNtPowerInformation(int informationLevel, IntPtr inputBuffer, int inputBufferLength, out SystemPowerPolicy outputBuffer, int outputBufferLength);

        /// <summary>The active power scheme's GUID, in a buffer that LocalFree releases.</summary>
        [DllImport("powrprof.dll")]
        public static extern uint PowerGetActiveScheme(IntPtr userRootPowerKey, ref IntPtr activePolicyGuid);

        /// <summary>A scheme's friendly name; with too small a buffer, ERROR_MORE_DATA and the size it needs.</summary>
        [DllImport("powrprof.dll", CharSet = CharSet.Unicode)]
        public static extern uint PowerReadFriendlyName(IntPtr rootPowerKey, IntPtr schemeGuid, IntPtr subGroupOfPowerSettingsGuid, IntPtr powerSettingGuid, StringBuilder buffer, ref uint bufferSize);
    }
}
