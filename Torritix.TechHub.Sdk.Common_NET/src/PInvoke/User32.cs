using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// Declarations of user32.dll functions and window-message values, as the TechHub code calls them.
    /// </summary>
    public static partial class User32
    {
        public enum WindowMessage : uint
        {
            WM_POWERBROADCAST = 0x0218,
            WM_DEVICECHANGE = 0x0219,
        }

        /// <summary>
        /// Codes of the power broadcast that WM_POWERBROADCAST carries in its wParam.
        /// </summary>
        public enum PowerSetting : uint
        {
            PBT_APMSUSPEND = 0x0004,
            PBT_APMRESUMEAUTOMATIC = 0x0012,
            PBT_POWERSETTINGCHANGE = 0x8013,
        }

        /// <summary>
        /// Codes of WM_DEVICECHANGE (wParam) and the device types of its broadcast header.
        /// </summary>
        public enum DBT : uint
        {
            DBT_DEVICEARRIVAL = 0x8000,
            DBT_DEVICEREMOVECOMPLETE = 0x8004,
            DEVTYP_DEVICEINTERFACE = 0x0005,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_HDR
        {
            public uint Size;
            public uint DeviceType;
            public uint Reserved;
        }

        /// <summary>
        /// The ANSI form; Name is the first character of the device path that follows the class GUID.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public uint Size;
            public uint DeviceType;
            public uint Reserved;
            public Guid ClassGuid;
            public byte Name;
        }

        /// <summary>
        /// Data is the first byte of the DataLength bytes of the setting's value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public uint DataLength;
            public byte Data;
        }

        public delegate void WinEventProc(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WinEventProc lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnhookWinEvent(IntPtr hWinEventHook);
    }
}
