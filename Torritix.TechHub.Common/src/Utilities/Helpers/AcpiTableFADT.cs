using System.Runtime.InteropServices;

namespace Torritix.TechHub.Common.Utilities.Helpers
{
    /// <summary>
    /// Struct representing the ACPI Fixed ACPI Description Table (FADT - 'FACP').
    /// </summary>
    /// <see cref="https://learn.microsoft.com/en-us/windows-hardware/drivers/ddi/acpitabl/ns-acpitabl-acpi_table_fadt"/>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct AcpiTableFADT
    {
        /// <summary>
        /// A common ACPI table header.
        /// This table has the signature "FACP".
        /// </summary>
        public AcpiTableHeader Header;

        /// <summary>
        /// The 32-bit physical address of the FACS.
        /// </summary>
        public uint Facs;

        /// <summary>
        /// The 32-bit physical address of the DSDT.
        /// </summary>
        public uint Dsdt;

        /// <summary>
        /// This field is used in ACPI 1.0; no longer in use, for compatibility only.
        /// </summary>
        public byte Model;

        /// <summary>
        /// Conveys preferred power management profile to OSPM.
        /// </summary>
        public byte PreferredProfile;

        /// <summary>
        /// The system vector the SCI interrupt is wired to in 8259 mode.
        /// </summary>
        public ushort SciInterrupt;

        /// <summary>
        /// System port address of the SMI Command Port
        /// </summary>
        public uint SmiCommand;

        /// <summary>
        /// The value to write to SmiCmd to enable ACPI.
        /// </summary>
        public byte AcpiEnable;

        /// <summary>
        /// The value to write to SmiCmd to disable ACPI.
        /// </summary>
        public byte AcpiDisable;

        /// <summary>
        /// The value to write to SmiCmd to enter the S4BIOS state.
        /// </summary>
        public byte S4BiosRequest;

        /// <summary>
        /// If non-zero, this field contains the value OSPM writes to the SMI_CMD register to assume processor performance state control responsibility.
        /// </summary>
        public byte PstateControl;

        /// <summary>
        /// System port address of the PM1a Event Register Block.
        /// </summary>
        public uint Pm1aEventBlock;

        /// <summary>
        /// System port address of the PM1b Event Register Block.
        /// </summary>
        public uint Pm1bEventBlock;

        /// <summary>
        /// System port address of the PM1a Control Register Block.
        /// </summary>
        public uint Pm1aControlBlock;

        /// <summary>
        /// System port address of the PM1b Control Register Block.
        /// </summary>
        public uint Pm1bControlBlock;

        /// <summary>
        /// System port address of the PM2 Control Register Block.
        /// </summary>
        public uint Pm2ControlBlock;

        /// <summary>
        /// System port address of the Power Management Timer Control Register Block
        /// </summary>
        public uint PmTimerBlock;

        /// <summary>
        /// System port address of General-Purpose Event 0 Register Block.
        /// </summary>
        public uint Gpe0Block;

        /// <summary>
        /// System port address of General-Purpose Event 1 Register Block.
        /// </summary>
        public uint Gpe1Block;

        /// <summary>
        /// Number of bytes decoded by PM1a_EVT_BLK and, if supported, PM1b_EVT_BLK.
        /// </summary>
        public byte Pm1EventLength;

        /// <summary>
        /// Number of bytes decoded by PM1a_CNT_BLK and, if supported, PM1b_CNT_BLK.
        /// </summary>
        public byte Pm1ControlLength;

        /// <summary>
        /// Number of bytes decoded by PM2_CNT_BLK.
        /// </summary>
        public byte Pm2ControlLength;

        /// <summary>
        /// Number of bytes decoded by PM_TMR_BLK.
        /// </summary>
        public byte PmTimerLength;

        /// <summary>
        /// Number of bytes decoded by GPE0_BLK.
        /// </summary>
        public byte Gpe0BlockLength;

        /// <summary>
        /// Number of bytes decoded by GPE1_BLK.
        /// </summary>
        public byte Gpe1BlockLength;

        /// <summary>
        /// Offset in General-Purpose Event model where GPE1 events start.
        /// </summary>
        public byte Gpe1Base;

        /// <summary>
        /// If non-zero, OSPM can write this value to SMI_CMD to gain control of the C-State control
        /// </summary>
        public byte CstControl;

        /// <summary>
        /// Worst case HW latency to enter and exit the C2 state, in microseconds.
        /// </summary>
        public ushort C2Latency;

        /// <summary>
        /// Worst case HW latency to enter and exit the C3 state, in microseconds.
        /// </summary>
        public ushort C3Latency;

        /// <summary>
        /// For multiprocessor platforms to flush caches in cc.
        /// </summary>
        public ushort FlushSize;

        /// <summary>
        /// Minimum cache line size for multiprocessor platforms.
        /// </summary>
        public ushort FlushStride;

        /// <summary>
        /// Index of the DUTY_OFFSET field in the P_CNT register. This index is zero-based.
        /// </summary>
        public byte DutyOffset;

        /// <summary>
        /// Bit width of the DUTY_OFFSET field in the P_CNT register.
        /// </summary>
        public byte DutyWidth;

        /// <summary>
        /// CMOS RAM index of the day-of-month alarm.
        /// </summary>
        public byte DayAlarm;

        /// <summary>
        /// CMOS RAM index of the month of year alarm.
        /// </summary>
        public byte MonthAlarm;

        /// <summary>
        /// CMOS RAM index of the century of year alarm.
        /// </summary>
        public byte Century;

        /// <summary>
        /// Fields used by ACPI 1.0; no longer in use, for compatibility only
        /// </summary>
        public byte BootFlags1;
        /// <summary>
        /// BootFlags1 and BootFlags2 together cover the 16-bit boot architecture field at offsets
        /// 109 and 110. The struct uses Pack = 1, so the fields must keep this exact order and
        /// size.
        /// </summary>
        public byte BootFlags2;
        /// <summary>
        /// This padding byte at offset 111 puts Flags at offset 112, matching the firmware layout.
        /// Removing it would shift Flags and every later field by one byte. The header holds
        /// arrays, so the table has to be read with Marshal.PtrToStructure rather than a pointer
        /// cast.
        /// </summary>
        public byte Reserved;

        /// <summary>
        /// Fixed Feature Flags
        /// </summary>
        public uint Flags;

        /// <summary>
        /// Struct describing whether this table is able to reset the system.
        /// </summary>
        public AcpiGenericAddress ResetRegister;

        /// <summary>
        /// Value to write to ResetRegister to trigger a reset.
        /// </summary>
        public byte ResetValue;

        /// <summary>
        /// ARM boot architecture flags
        /// </summary>
        public ushort ArmBootFlags;

        /// <summary>
        /// Specific minor revision of the FADT.
        /// </summary>
        public byte MinorRevision;

        /// <summary>
        /// The 64-bit physical address of the FACS.
        /// </summary>
        public ulong XFacs;

        /// <summary>
        /// The 64-bit physical address of the DSDT.
        /// </summary>
        public ulong XDsdt;

        /// <summary>
        /// Extended Address of the PM1a Event Register Block
        /// </summary>
        public AcpiGenericAddress XPm1aEventBlock;

        /// <summary>
        /// Extended Address of the PM1b Event Register Block
        /// </summary>
        public AcpiGenericAddress XPm1bEventBlock;

        /// <summary>
        /// Extended Address of the PM1A Control Register Block.
        /// </summary>
        public AcpiGenericAddress XPm1aControlBlock;

        /// <summary>
        /// Extended Address of the PM1B Control Register Block.
        /// </summary>
        public AcpiGenericAddress XPm1bControlBlock;

        /// <summary>
        /// Extended Address of the PM2 Control Register Block.
        /// </summary>
        public AcpiGenericAddress XPm2ControlBlock;

        /// <summary>
        /// Extended Address of the Power Management Timer Control Register Block
        /// </summary>
        public AcpiGenericAddress XPmTimerBlock;

        /// <summary>
        /// Extended address of General-Purpose Event 0 Register Block.
        /// </summary>
        public AcpiGenericAddress XGpe0Block;

        /// <summary>
        /// Extended address of General-Purpose Event 1 Register Block.
        /// </summary>
        public AcpiGenericAddress XGpe1Block;

        /// <summary>
        /// Address of the sleep control register.
        /// </summary>
        public AcpiGenericAddress SleepControl;

        /// <summary>
        /// Address of the sleep status register.
        /// </summary>
        public AcpiGenericAddress SleepStatus;

        /// <summary>
        /// A unique hypervisor identifier.
        /// Used on physical platforms set this field to 0
        /// Used in virtual machines assign a zero terminated ASCII
        /// identifier.
        /// (i.e. "VMWare" or "Parallels")
        /// </summary>
        public ulong HypervisorId;
    }
}
