using System.Runtime.InteropServices;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
    /// <summary>
    /// Struct representing an ACPI_TABLE_HEADER.
    /// </summary>
    /// <see cref="https://learn.microsoft.com/en-us/windows-hardware/drivers/ddi/acpitabl/ns-acpitabl-acpi_table_header"/>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AcpiTableHeader
    {
        /// <summary>
        /// Four-character signature of the table.
        /// The signature determines the format of the remaining data in the table.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Signature;

        /// <summary>
        /// The length, in bytes, of the entire table.
        /// This length includes the length of the table header and the length of all additional fields in the table
        /// </summary>
        public uint Length;

        /// <summary>
        /// The version number of the structures that follow the table header.
        /// </summary>
        public byte Revision;

        /// <summary>
        /// A ReadOnly field.
        /// </summary>
        public byte Checksum;

        /// <summary>
        /// An OEM-supplied string that identifies the OEM.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] OemId;

        /// <summary>
        /// An OEM-supplied string that the OEM uses to identify the particular data table
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] OemTableId;

        /// <summary>
        /// An OEM-supplied revision number
        /// </summary>
        public uint OemRevision;

        /// <summary>
        /// Vendor ID of utility that created the table.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] AslCompilerId;

        /// <summary>
        /// Revision of utility that created the table.
        /// </summary>
        public uint AslCompilerRevision;
    }
}
