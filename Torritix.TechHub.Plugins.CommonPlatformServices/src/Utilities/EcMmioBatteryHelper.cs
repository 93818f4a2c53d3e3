using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Reads battery fields from the raw EC MMIO reply; every offset comes from the packed
    /// NumericData layout, so the field order there must match the controller's byte order.
    /// </summary>
    public static class EcMmioBatteryHelper
    {
        /// <summary>
        /// Location of Battery Status
        /// </summary>
        public static byte GetBST(byte[] data)
        {
            // Field offsets are looked up by name, so renaming a struct field breaks this lookup
            // at run time, not at compile time.
            return data[Marshal.OffsetOf(typeof(NumericData), "Bst").ToInt32()];
        }

        /// <summary>
        /// Location of Percentage of battery valume left (battery charging capacity)
        /// </summary>
        public static byte GetRSOC(byte[] data)
        {
            return data[Marshal.OffsetOf(typeof(NumericData), "Rsoc").ToInt32()];
        }

        /// <summary>
        /// Location of Battery current value
        /// </summary>
        public static short GetCurrent(byte[] data)
        {
            // The 16-bit value is read unsigned and then cast, so a negative current keeps its
            // sign, e.g. 0xFFF6 becomes -10.
            return (short)EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("Current"));
        }

        /// <summary>
        /// Location of Battery voltage value
        /// </summary>
        public static short GetVoltage(byte[] data)
        {
            return (short)EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("Voltage"));
        }

        /// <summary>
        /// Location of Battery capacity value
        /// </summary>
        public static ushort GetCapacity(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("Capacity"));
        }

        /// <summary>
        /// Location of Battery temperature
        /// </summary>
        public static int GetTemperature(byte[] data)
        {
            // Read unsigned, so the value is never negative.
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("Temperature"));
        }

        /// <summary>
        /// Gets Manufacturing Access
        /// </summary>
        public static ushort GetManufacturingAccess(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("ManufacturingAccess"));
        }

        /// <summary>
        /// Gets Charge/Discharge Cycle
        /// </summary>
        public static ushort GetCycle(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("Cycle"));
        }

        /// <summary>
        /// Gets Error Percentage, an estimate of error in expected remaining capacity
        /// </summary>
        public static ushort GetMaxError(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("MaxError"));
        }

        /// <summary>
        /// Gets Fully Charge Capacity
        /// </summary>
        public static ushort GetFullyCapacity(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("FullyCapacity"));
        }

        /// <summary>
        /// Gets Design Capacity
        /// </summary>
        public static ushort GetDesignCapacity(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("DesignCapacity"));
        }

        /// <summary>
        /// Gets Design Voltage
        /// </summary>
        public static ushort GetDesignVoltage(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("DesignVoltage"));
        }

        /// <summary>
        /// Gets Manufacture Date
        /// </summary>
        public static DateTime GetManufactureDate(byte[] data)
        {
            int manufactureDate = EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("ManufactureDate"));
            // Packed date: bits 15-9 are years since 1980, bits 8-5 the month, bits 4-0 the day;
            // e.g. 0x4A21 gives 2017-01-01. A month or day of zero makes DateTime throw.
            return new DateTime(((manufactureDate & 0xFE00) >> 9) + 1980, (manufactureDate & 0x1E0) >> 5, manufactureDate & 0x1F);
        }

        /// <summary>
        /// Gets Serial Number
        /// </summary>
        public static ushort GetSerialNumber(byte[] data)
        {
            return EcMmioCommon.GetUInt16FromOffset(data, GetNumericDataOffset("SerialNumber"));
        }

        /// <summary>
        /// Gets Device Chemistry
        /// </summary>
        public static ushort GetDeviceChemistry(byte[] data)
        {
            // DeviceChemistry is a single byte, so only that byte is read.
            return data[GetNumericDataOffset("DeviceChemistry")];
        }

        /// <summary>
        /// Gets Model String
        /// </summary>
        public static string GetModelString(byte[] data)
        {
            return GetNthString(data, (int)StringDataSequence.Model);
        }

        /// <summary>
        /// Gets Chemistry String
        /// </summary>
        public static string GetChemistryString(byte[] data)
        {
            return GetNthString(data, (int)StringDataSequence.Chemistry);
        }

        /// <summary>
        /// Gets Manufacturer String
        /// </summary>
        public static string GetManufacturerString(byte[] data)
        {
            return GetNthString(data, (int)StringDataSequence.Manufacturer);
        }

        /// <summary>
        /// Gets Ppid String
        /// </summary>
        public static string GetPpidString(byte[] data)
        {
            return GetNthString(data, (int)StringDataSequence.Ppid);
        }

        /// <summary>
        /// Gets Primary Install Check
        /// </summary>
        public static bool GetPrimaryInstallCheck(byte[] data)
        {
            // Install check bits sit in byte 1: bit 0 is the primary battery, bit 1 the secondary.
            return (data[1] & 0x1) == 0x1;
        }

        /// <summary>
        /// Gets Secondary Install Check
        /// </summary>
        public static bool GetSecondaryInstallCheck(byte[] data)
        {
            return (data[1] & 0x2) == 0x2;
        }

        /// <summary>
        /// Gets desired offset
        /// </summary>
        private static int GetNumericDataOffset(string name)
        {
            return (int)Marshal.OffsetOf(typeof(NumericData), name);
        }

        /// <summary>
        /// Gets nth string in Ec mmio string data in form of byte array
        /// </summary>
        private static string GetNthString(byte[] byteArray, int n)
        {
            static int GetNthStringLengthOffset(byte[] b, int c)
            {
                // Strings are length-prefixed and laid end to end; the nth prefix sits after the
                // earlier ones, e.g. lengths 3 then 5 put the third prefix at 0+4+6=10.
                return c != 0 ? GetNthStringLengthOffset(b, c - 1) + b[GetNthStringLengthOffset(b, c - 1)] + 1 : 0;
            }

            int offset = GetNthStringLengthOffset(byteArray, n);
            // Surrounding padding is trimmed; a length past the array end throws.
            return Encoding.ASCII.GetString(byteArray, offset + 1, byteArray[offset]).Trim();
        }

        /// <summary>
        /// Sequence of data in EC MMIO numeric data.  Sub Command B010.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct NumericData
        {
            public byte Bst;
            public byte Rsoc;
            public short Current;
            public short Voltage;
            public ushort Capacity;
            public ushort Temperature;
            public ushort ManufacturingAccess;
            public ushort Cycle;
            public ushort MaxError;
            public ushort FullyCapacity;
            public ushort DesignCapacity;
            public ushort DesignVoltage;
            public ushort ManufactureDate;
            public ushort SerialNumber;
            public byte DeviceChemistry;
            public ushort MaximumPowerDPTF;
            public ushort MaximumBurstPowerInmW;
        }

        public enum SubCmd : byte
        {
            NumericData = 0x00,
            StringData = 0x01,
            BattManData = 0x02,
            InstallCheck = 0x3,
        }

        public enum StringDataSequence
        {
            Model,
            Chemistry,
            Manufacturer,
            Ppid,
        }
    }
}
