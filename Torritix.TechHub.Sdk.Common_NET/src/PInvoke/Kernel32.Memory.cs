using System.Runtime.InteropServices;

namespace PInvoke
{
    public static partial class Kernel32
    {
        /// <summary>
        /// The amount of RAM physically installed, in kilobytes, as the firmware's memory tables give it.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetPhysicallyInstalledSystemMemory(out ulong totalMemoryInKilobytes);
    }
}
