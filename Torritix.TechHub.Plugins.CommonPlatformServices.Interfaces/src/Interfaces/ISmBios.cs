/*
 * Declares SMBIOS table access: parsed Structures, raw bytes and version numbers, a filter by
 * structure type, a typed read at a byte offset, and getters for common fields such as service
 * tag, BIOS version, chassis type, core counts and battery data. The enums supply the type codes
 * and byte offsets inside structures.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum SupportedStructureTypes : byte
    {
        /// <summary>
        /// These are SMBIOS type numbers, partly written in hex: 0x11 is 17, 0x13 is 19, 0x16 is 22
        /// and 0x25 is 37.
        /// </summary>
        BiosInformationStructure = 0,
        SystemInformationStructure = 1,
        BaseBoardInformationStructure = 2,
        ChassisTypeStructure = 3,
        ProcessorInformationStructure = 4,

        OemStringStructure = 0x0b,
        MemoryDeviceStructure = 0x11,
        MemoryArrayMappedAddress = 0x13,

        BatteryInfoStructure = 0x16,

        MemoryChannel = 0x25,

        RevisionsAndIdsStructure = 0xD0, 

        InactiveStructure = 0x7E,
        EndOfTableStructure = 0x7F
    }

    // portable battery
    public enum PortableBatteryTableOffset
    {
        /// <summary>
        /// Byte offsets in the portable battery structure. The gap to the next member gives a
        /// field's width, so DeviceCapacity at 0x0a and DesignVoltage at 0x0c span two bytes each,
        /// and Location through DeviceChemistry take one byte apiece.
        /// </summary>
        Type                        = 0x0,
        Length                      = 0x1,
        Handle                      = 0x2,
        Location                    = 0x4,
        Manufacturer                = 0x5,
        ManufactureDate             = 0x6,
        SerialNumber                = 0x7,
        DeviceName                  = 0x8,
        DeviceChemistry             = 0x9,
        DeviceCapacity              = 0x0a,
        DesignVoltage               = 0x0c,
        SBDSVersionNumber           = 0x0e,
        MaximumError                = 0x0f,
        SBDSSerialNumber            = 0x10,
        SBDSManufactureDate         = 0x12,
        SBDSDeviceChmistry          = 0x14,
        DesignCapacityMultiplier    = 0x15,
        BatteryNumber               = 0x16,
        BatteryEppid                = 0x17
    }

    public enum InactiveTableOffset
    {
        /// <summary>
        /// Handle at 0x02 follows the one-byte Type and Length, the same header offsets as the
        /// battery table.
        /// </summary>
        Type                        = 0x0,
        Length                      = 0x1,
        Handle                      = 0x02,
    }
    public interface ISmBios
    {
        int DmiRevision     { get; }
        int Size            { get; }
        List<SmBiosStructure> Structures { get; }
        int SmBiosMajorVersion { get; }
        int SmBiosMinorVersion { get; }
        byte[] RawSmBiosTableData { get; }

        List<SmBiosStructure> GetStructsByType(SupportedStructureTypes type);
        /// <summary>
        /// Takes a field's byte offset, as listed in the offset enums, together with its length;
        /// for DeviceCapacity that is 0x0a and 2.
        /// </summary>
        T GetValueByOffset<T>(SmBiosStructure structure, byte offset, UInt32 length);
        int GetBiosRomSize();
        string GetBiosAddressSegment();
        int GetDimmCount();
        DateTime? GetFirstPowerOnDate();
        DateTime? GetManufactureDate();
        string GetBaseboardPpid();
        string GetSystemServiceTag();
        string GetSystemProductName();
        string GetSkuNumber();

        string GetBiosVersion();

        string GetBaseboardSerialNumber();

        string GetBaseboardProductName();

        string GetBaseboardVersion();

        string GetAssetTag();

        sbyte? GetChassisType();

        /// <summary>
        /// cpuIndex selects a processor, and the results are nullable, so callers must check them.
        /// </summary>
        int? GetNumberOfExtendedCores(int cpuIndex);

        int? GetNumberOfEnabledExtendedCores(int cpuIndex);

        int? GetNumberOfExtendedLogicalProcessors(int cpuIndex);

        int GetSocketCount();

        List<string> GetOemStrings();

        string GetSystemSerialNumber();

        /// <summary>
        /// Every battery getter takes the same int serialNumber argument and returns a nullable or
        /// reference type, so any of them may yield null.
        /// </summary>
        string GetBatteryLocation(int serialNumber);
        uint? GetBatteryNumber(int serialNumber);
        string GetBatteryManufacturer(int serialNumber);
        DateTime? GetBatteryManufactureDate(int serialNumber);
        string GetBatteryDeviceName(int serialNumber);
        string GetBatteryChemistry(int serialNumber);
        string GetBatteryEppid(int serialNumber);
        uint? GetBatteryMaximumErrorPercentInBatteryData(int serialNumber);
        uint? GetBatteryDesignCapacityMultiplier(int serialNumber);
        bool? IsPortableBatteryActive(int serialNumber);
    }
}
