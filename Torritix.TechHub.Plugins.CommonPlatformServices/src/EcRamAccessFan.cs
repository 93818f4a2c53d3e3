/*
 * Represents one fan whose data sits in an embedded-controller RAM table of 3-byte records, one
 * per fan: a location code, then the RPM low and high bytes. The constructor reads the location
 * once to fix Type and Name from FanDataConfigDict. Each speed read fetches the whole table again
 * and slices out this fan's record. Read failures during construction propagate, but
 * GetCurrentSpeed logs them and returns null.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public class EcRamAccessFan : DebugExProperty, IFan
{
    /// <summary>
    /// Keys are location codes from the first byte of a fan record; a code not listed gives
    /// FanType.Unknown with an empty name and an error log.
    /// </summary>
    public static readonly IReadOnlyDictionary<byte, FanTypeConfig> FanDataConfigDict = new Dictionary<byte, FanTypeConfig>
    {
        { 0x00, new FanTypeConfig { TypeValue = FanType.Cpu, TypeName = "Processor Fan" } },
        { 0x01, new FanTypeConfig { TypeValue = FanType.ChassisMotherboard, TypeName = "Chassis Motherboard Fan" } },
        { 0x02, new FanTypeConfig { TypeValue = FanType.Video, TypeName = "Video Fan" } },
        { 0x03, new FanTypeConfig { TypeValue = FanType.PowerSupply, TypeName = "Power supply Fan" } },
        { 0x04, new FanTypeConfig { TypeValue = FanType.Chipset, TypeName = "Chipset Fan" } },
        { 0x05, new FanTypeConfig { TypeValue = FanType.Memory, TypeName = "Memory Fan" } },
        { 0x06, new FanTypeConfig { TypeValue = FanType.Pci, TypeName = "PCI Fan" } },
        { 0x07, new FanTypeConfig { TypeValue = FanType.Harddrive, TypeName = "Hard-Drive Fan" } },
        { 0x08, new FanTypeConfig { TypeValue = FanType.Cpu2, TypeName = "2nd Processor Fan" } },
        { 0x09, new FanTypeConfig { TypeValue = FanType.Video2, TypeName = "2nd Video Fan" } },
        { 0x0F, new FanTypeConfig { TypeValue = FanType.Platform, TypeName = "Other platform Fan" } },
        { 0x11, new FanTypeConfig { TypeValue = FanType.DockChassisMotherboard, TypeName = "Docking Chassis/Motherboard Fan" } },
        { 0x12, new FanTypeConfig { TypeValue = FanType.DockVideo, TypeName = "Docking Video Fan" } },
        { 0x13, new FanTypeConfig { TypeValue = FanType.DockPowerSupply, TypeName = "Docking Power supply Fan" } },
        { 0x14, new FanTypeConfig { TypeValue = FanType.DockChipset, TypeName = "Docking Chipset Fan" } },
        { 0x1F, new FanTypeConfig { TypeValue = FanType.Dock, TypeName = "Other docking Fan" } }
    };

    private const string ErrorMessage = "Failure during EcRamAccessFan.";

    /// <summary>
    /// Size of one fan record, matching the three offsets in FanDataOffset.
    /// </summary>
    protected const int DataBlockLength = 3;

    private readonly IEcRamAccess _ecRamAccess;
    private readonly IDtpLog? _log;

    

    public EcRamAccessFan(IEcRamAccess ecRamAccess, int index, IDtpLog log) : base(log)
    {
        _ecRamAccess = ecRamAccess;
        // Index must be set before GetFanTypeAndName runs, since each table read selects the
        // record by Index; an index past the table throws NotSupportedException out of the
        // constructor.
        Index = index;
        _log = log;
        var fanInfo = GetFanTypeAndName();
        Type = fanInfo.Item1;
        Name = fanInfo.Item2;
    }


    private (FanType, string) GetFanTypeAndName()
    {
        var locationValue = GetFanData(FanDataOffset.LocationOffset);
        if (!FanDataConfigDict.TryGetValue(locationValue, out var type))
        {
            // The raw record is logged through a second table read by the parameterless
            // GetFanData.
            _log?.Error(ErrorMessage).Debug($"{nameof(GetFanData)}: Invalid sensor class: {locationValue}, Raw => " +
                    $"\"{string.Join(", ", GetFanData())}\"");
            return (FanType.Unknown, string.Empty);
        }

        return (type.TypeValue, type.TypeName);
    }
  

    private byte GetFanData(FanDataOffset offset)
    {
        var fanData = _ecRamAccess.GetValue<byte[]>(EcRamMethods.TechHubGetFanData, (uint)Index);
        // Only whole records count: a 7-byte table holds two, so indices 0 and 1 pass and the
        // trailing byte is ignored.
        if (Index >= fanData.Length / DataBlockLength)
            throw new NotSupportedException($"{nameof(GetFanData)} : Data of index-{Index} is not supported");
        // For index 1 and LocationOffset this reads byte 3.
        return fanData[Index * DataBlockLength + (int)offset];
    }

    private byte[] GetFanData()
    {
        var fanData = _ecRamAccess.GetValue<byte[]>(EcRamMethods.TechHubGetFanData, (uint)Index);
        if (Index >= fanData.Length / DataBlockLength)
            throw new NotSupportedException($"{nameof(GetFanData)} : Data of index-{Index} is not supported");
        var start = Index * DataBlockLength;
        // Keeps the three bytes from start onward, the same bytes fanData[start..(start + 3)]
        // would give.
        return fanData.Where((array, index) => index >= start && index < start + DataBlockLength).ToArray();
    }

 

    public int Index { get; }

    public FanType Type { get; }

    public string Name { get; }

    // Can't get anything related to the Fan ItemId for EcRam
    public ItemId ItemId { get; }

    /// <summary>
    /// Byte positions inside one 3-byte fan record.
    /// </summary>
    private enum FanDataOffset
    {
        LocationOffset = 0x00,
        RpmLowByteOffset = 0x01,
        RpmHighByteOffset = 0x02,
    }

    public class FanTypeConfig
    {
        public FanType TypeValue { get; init; }
        public string TypeName { get; init; } = null!;
    }

    public FanState GetCurrentState()
    {
        throw new NotImplementedException();
    }

    public void SetCurrentState(FanState fanState)
    {
        throw new NotImplementedException();
    }

    public int? GetCurrentSpeed()
    {
        try
        {
            // Offsets 1 and 2 are the RPM low and high bytes, so 0x40 and 0x1F give 0x1F40, which
            // is 8000.
            var fanDataBytes = GetFanData();

            // Combine parts of the array to form the RPM value
            return (fanDataBytes[2] << 8) +
                   fanDataBytes[1];
        }
        catch (Exception error)
        {
            // Any failure, including an index past the table, is logged and becomes a null speed
            // instead of an exception.
            _log?.Error(ErrorMessage).Debug($"{nameof(GetFanData)}: {ErrorMessage}: {error}\"");
        }
        return null;
    }

    public int? GetNominalSpeed(FanState fanState)
    {
        throw new NotImplementedException();
    }

    public int? GetSpeedTolerance(FanState fanState)
    {
        throw new NotImplementedException();
    }

    public int? GetNumberValidSamples()
    {
        throw new NotImplementedException();
    }

    public int? GetNumberSamplingIntervals()
    {
        throw new NotImplementedException();
    }
}
