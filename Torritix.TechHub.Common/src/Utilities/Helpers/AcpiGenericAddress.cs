using System.Runtime.InteropServices;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
    /// <summary>
    /// Struct representing an ACPI_GENERIC_ADDRESS.
    /// </summary>
    /// <see cref="https://learn.microsoft.com/en-us/windows-hardware/drivers/ddi/acpitabl/ns-acpitabl-acpi_generic_address"/>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AcpiGenericAddress
    {
        /// <summary>
        /// The address space where the data structure or register exists
        /// </summary>
        public byte SpaceId;

        /// <summary>
        /// The size in bits of the given register
        /// </summary>
        public byte BitWidth;

        /// <summary>
        /// The bit offset of the given register at the given address.
        /// </summary>
        public byte BitOffset;

        /// <summary>
        /// Specifies access size. 1-byte, 2-word, 3-dword, 4-qword access, etc,
        /// </summary>
        public byte AccessWidth;

        /// <summary>
        /// The 64-bit address of the data structure or register in the given address space.
        /// </summary>
        public ulong Address;
    }
}
