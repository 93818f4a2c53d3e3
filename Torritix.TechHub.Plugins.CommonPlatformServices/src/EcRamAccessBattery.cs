/*
 * Exposes one battery's data as read from embedded-controller RAM through IEcRamAccess. The
 * reading getters pass a method code and a packed argument whose low byte is the battery index and
 * whose next bits are a block number, which is zero except for the later blocks of raw analytics.
 * The constructor probes the serial number and manufacturer name to reject an index with no data.
 * Capacity getters pair a capacity read with a design-voltage read so they can convert units.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public sealed class EcRamAccessBattery : IBattery
{
    /// <summary>
    /// Maps each bay location to a battery index of 1, 2 or 3, all inside the 1 to 255 range that
    /// ToBatteryRawAnalyticsByBlockArg accepts.
    /// </summary>
    public static readonly IReadOnlyDictionary<BatteryLocation, uint> BatteryIndexLUT = new Dictionary<BatteryLocation, uint>()
    {
        { BatteryLocation.LeftBayBattery, 1 },
        { BatteryLocation.RightBayBattery, 2 },
        { BatteryLocation.PrimaryBattery, 3 }
    };

    /// <summary>
    /// Highest block number ToBatteryRawAnalyticsByBlockArg accepts; a larger one throws
    /// ArgumentException.
    /// </summary>
    private const uint MaxBattBlocks = 0x00000100;
    public const int BattBlockSize = 32;

    /// <summary>
    /// Bytes of each 32-byte block not counted as payload, which leaves 29 payload bytes per block
    /// when GetNumberOfDataBlock rounds up.
    /// </summary>
    private const int BattBlockOverhead = 3;

    private readonly IEcRamAccess _ecRamAccess;
    private readonly uint _batteryIndex;
    private readonly uint _wmiBatteryArg;

    public EcRamAccessBattery(IEcRamAccess ecRamAccess, uint index, BatteryLocation location = default)
    {
        _ecRamAccess = ecRamAccess;
        _batteryIndex = index;
        // This must be set before the probe below, since the getters pass this argument; an index
        // of 0 or above 255 throws ArgumentException here.
        _wmiBatteryArg = ToBatteryRawAnalyticsByBlockArg(index, 0);
        BatteryLocation = location;

        // A zero serial number together with an empty manufacturer name, after NUL characters are
        // stripped, is treated as no battery at this index.
        if (GetSerialNumber() == 0 && string.IsNullOrEmpty(GetManufacturerName()))
            throw new NotSupportedException($"Data of index-{index} is invalid");
    }

    public BatteryLocation BatteryLocation { get; }

    public string BatteryInstanceId { get; }

    public void ControlBatteryAnalytics(AnalyticsCommand cmdCode)
    {
        throw new NotImplementedException();
    }

    public bool GetAlarmMode()
    {
        throw new NotImplementedException();
    }

    public byte[] GetBatteryRawAnalytics()
    {
        const uint MaxRawAnalyticsSizeInBlocks = 3;

        // When the reported size is at least three blocks, block 0 is read as a header and its
        // declared length decides how many more blocks to fetch; a smaller size is read with a
        // single by-block call.
        if (_ecRamAccess.GetValue<uint>(EcRamMethods.GetBatteryRawAnalyticsSize, _wmiBatteryArg) >= MaxRawAnalyticsSizeInBlocks)
        {
            var block = _ecRamAccess.GetValue<byte[]>(EcRamMethods.GetBatteryRawAnalytics, _wmiBatteryArg);

            var numberOfDataBlock = GetNumberOfDataBlock(block);

            if (numberOfDataBlock == 0)
                throw new DtpException("Unable to calculate the number of data block");

            // Blocks 1 through numberOfDataBlock are appended after block 0, each read with its
            // own packed argument; a header length of 58 gives Math.Ceiling(58 / 29.0) = 2, so
            // blocks 1 and 2 are read.
            for (var blockNumber = 1u; blockNumber <= numberOfDataBlock; blockNumber++)
            {
                var wmiRawBatteryArg = ToBatteryRawAnalyticsByBlockArg(_batteryIndex, blockNumber);
                block = block.Concat(_ecRamAccess.GetValue<byte[]>(EcRamMethods.GetBatteryRawAnalytics, wmiRawBatteryArg)).ToArray();
            }

            return block;
        }
        return _ecRamAccess.GetValue<byte[]>(EcRamMethods.GetBatteryRawAnalyticsByBlock, _wmiBatteryArg);
    }

    public BitArray GetBatteryStatus()
    {
        throw new NotImplementedException();
    }

    public int GetBattman3Capability()
    {
        throw new NotImplementedException();
    }


    public bool GetCapacityMode()
    {
        throw new NotImplementedException();
    }

    public bool GetChargeControllerEnabled()
    {
        throw new NotImplementedException();
    }

    public bool GetChargeMode()
    {
        throw new NotImplementedException();
    }

    public bool GetConditionFlag()
    {
        throw new NotImplementedException();
    }

    public int GetCurrent()
    {
        // The reading is truncated to 16 bits and sign-extended, so a raw 0xFFF6 gives -10 rather
        // than 65526.
        return (short)_ecRamAccess.GetValue<uint>(EcRamMethods.GetCurrent, _wmiBatteryArg);
    }

    public int GetCycleCount()
    {
        return Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetCycleCount, _wmiBatteryArg));
    }

    public int GetDesignCapacity(CapacityUnits? units = null)
    {
        return CapacityUnitConverter(units, Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetDesignCapacity, _wmiBatteryArg)), GetDesignVoltage());
    }

    public int GetDesignVoltage()
    {
        return Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetDesignVoltage, _wmiBatteryArg));
    }

    public string GetDeviceChemistry()
    {
        return _ecRamAccess.GetValue<string>(EcRamMethods.GetDeviceChemistry, _wmiBatteryArg);
    }

    public string GetDeviceName()
    {
        throw new NotImplementedException();
    }

    public int GetFullChargeCapacity(CapacityUnits? units = null)
    {
        return CapacityUnitConverter(units, Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetFullChargedCapacity, _wmiBatteryArg)), GetDesignVoltage());
    }

    public bool GetInternalChargeController()
    {
        throw new NotImplementedException();
    }

    public int GetIPScale()
    {
        throw new NotImplementedException();
    }

    public DateTime GetManufactureDate()
    {
        var manufactureValue = Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetManufactureDate, _wmiBatteryArg));
        // The value is a packed date: bits 15-9 count years after 1980, bits 8-5 are the month and
        // bits 4-0 the day; a month or day of zero makes the DateTime constructor throw
        // ArgumentOutOfRangeException.
        int year = ((0xFE00 & manufactureValue) >> 9) + 1980;
        int month = (0x01E0 & manufactureValue) >> 5;
        int day = 0x001F & manufactureValue;

        return new DateTime(year, month, day);

    }

    public uint GetManufacturerAccess()
    {
        return _ecRamAccess.GetValue<uint>(EcRamMethods.GetManufacturerAccess, _wmiBatteryArg);
    }

    public byte[] GetManufacturerData()
    {
        throw new NotImplementedException();
    }

    public string GetManufacturerName()
    {
        // NUL padding is removed so that an all-NUL name counts as empty in the constructor's
        // probe.
        return _ecRamAccess.GetValue<string>(EcRamMethods.GetManufacturerName, _wmiBatteryArg).Replace("\0", string.Empty);
    }

    public BitArray GetMode()
    {
        throw new NotImplementedException();
    }

    public bool GetPrimaryBattery()
    {
        throw new NotImplementedException();
    }

    public bool GetPrimaryBatterySupport()
    {
        throw new NotImplementedException();
    }

    public int GetRelativeStateOfCharge()
    {
        return Convert.ToInt32(0xFF & _ecRamAccess.GetValue<uint>(EcRamMethods.GetStateOfCharge, _wmiBatteryArg));
    }

    public int GetRemainingCapacity(CapacityUnits? units = null)
    {
        throw new NotImplementedException();
    }

    public int GetRevision()
    {
        throw new NotImplementedException();
    }

    public int GetSerialNumber()
    {
        return Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetSerialNumber, _wmiBatteryArg));
    }

    public uint GetSpecificationInfo()
    {
        throw new NotImplementedException();
    }

    public int GetTemperature()
    {
        return Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetTemperature, _wmiBatteryArg));
    }

    public int GetVersion()
    {
        throw new NotImplementedException();
    }

    public int GetVoltage()
    {
        return Convert.ToInt32(_ecRamAccess.GetValue<uint>(EcRamMethods.GetVoltage, _wmiBatteryArg));
    }

    public int GetVScale()
    {
        throw new NotImplementedException();
    }

    public string GetEppid()
    {
        return _ecRamAccess.GetValue<string>(EcRamMethods.GetEppid, _wmiBatteryArg);
    }

    public uint GetMaximumErrorPercentageInBatteryData()
    {
        throw new NotImplementedException();
    }

    public uint GetDesignCapacityMultiplier()
    {
        throw new NotImplementedException();
    }

    public bool IsPortableBatteryActive()
    {
        throw new NotImplementedException();
    }

    public int GetChargeRateInmW()
    {
        throw new NotImplementedException();
    }

    public int GetDischargeRateInmW()
    {
        throw new NotImplementedException();
    }

    public static int CapacityUnitConverter(CapacityUnits? unitsOut, int capacity, int voltage)
    {
        // Capacity comes back unchanged when it is negative or when no units, or the enum's
        // default value, are requested; otherwise it is multiplied by voltage and divided by 1000
        // with truncation, so 5000 and 11400 give 57000.
        if (capacity < 0 || unitsOut.GetValueOrDefault() == default) return capacity;

        return (int)(capacity * voltage * 0.001);
    }

    public static uint ToBatteryRawAnalyticsByBlockArg(uint index, uint blockNumber)
    {
        const uint MaxBatteryIndex = 0x000000FF;

        if (index is < 1 or > MaxBatteryIndex || blockNumber > MaxBattBlocks)
            throw new ArgumentException($"index({index}) / blockNumber({blockNumber}) is invalid");

        // The block number sits above the low byte and the index fills it, so index 3 with block 2
        // gives 0x0203.
        return blockNumber << 8 | index;
    }

    public static uint GetNumberOfDataBlock(byte[] block)
    {
        // A header of any length other than 32 bytes yields 0, which GetBatteryRawAnalytics turns
        // into a DtpException.
        if (block.Length != BattBlockSize)
            return 0;

        // Bytes 1 and 2 hold a little-endian payload length, which is divided by 29 and rounded
        // up: 58 gives 2 blocks, 59 gives 3, and a length of 0 yields 0.
        return (uint)Math.Ceiling((block[1] | block[2] << 8) / (float)(BattBlockSize - BattBlockOverhead));
    }

    public string GetStatus()
    {
        throw new NotImplementedException();
    }
}
