using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace PInvoke
{
    /// <summary>
    /// Declarations of kernel32.dll device functions (open a device, send it an IOCTL) and the
    /// display brightness structure that IOCTL_VIDEO_QUERY_DISPLAY_BRIGHTNESS fills.
    /// </summary>
    public static partial class Kernel32
    {
        [Flags]
        public enum FileAccess : uint
        {
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000,
        }

        [Flags]
        public enum FileShare : uint
        {
            None = 0,
            Read = 1,
            Write = 2,
        }

        public enum CreationDisposition : uint
        {
            OpenExisting = 3,
        }

        /// <summary>DISPLAY_BRIGHTNESS's ucDisplayPolicy: which power source the panel runs on.</summary>
        [Flags]
        public enum DisplayPowerFlags : byte
        {
            None = 0,
            AC = 1,
            DC = 2,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DisplayBrightness
        {
            public DisplayPowerFlags Power;
            public byte ACBrightness;
            public byte DCBrightness;
        }

        [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern SafeFileHandle CreateFile(string lpFileName, FileAccess dwDesiredAccess, FileShare dwShareMode, IntPtr lpSecurityAttributes,
            CreationDisposition dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool DeviceIoControl(SafeFileHandle hDevice, int dwIoControlCode, IntPtr lpInBuffer, int nInBufferSize,
            IntPtr lpOutBuffer, int nOutBufferSize, out int lpBytesReturned, IntPtr lpOverlapped);
    }
}
