using System.Runtime.InteropServices;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
    /// <summary>
    /// Windows interop used to read raw ACPI tables such as the FADT from the firmware.
    /// </summary>
    public static class AcpiWin32API
    {
        /// <summary>
        /// Bit 21 of AcpiTableFADT.Flags, the ACPI low-power S0 idle capable flag. Test it with
        /// (Flags &amp; LowPowerS0IdleCAPsBit) != 0.
        /// </summary>
        public const uint LowPowerS0IdleCAPsBit = 0x00200000;

        /// <summary>
        /// Retrieve the specified firmware table.
        /// </summary>
        /// <see cref="https://learn.microsoft.com/en-us/windows/win32/api/sysinfoapi/nf-sysinfoapi-getsystemfirmwaretable"/>
        /// <returns>If the function succeeds, the return value is the number of bytes returned in the buffer pointed to by the pFirmwareTableBuffer parameter. 
        /// If the buffer is not large enough, the return value is the number of bytes required to save all of the requested firmware.
        /// If the function fails, the return value is zero.</returns>
        [DllImport(@"C:\Windows\System32\kernel32.dll")]
        public static extern uint GetSystemFirmwareTable(uint firmwareTableProviderSignature, uint firmwareTableID, IntPtr firmwareTableBuffer, uint bufferSize);
    }
}
