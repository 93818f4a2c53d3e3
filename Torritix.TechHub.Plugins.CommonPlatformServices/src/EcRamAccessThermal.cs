/*
 * Reads one sensor's record from the controller's thermistor table, fetched through IEcRamAccess
 * with the sensor Index as argument, and turns it into a type, name, temperature reading and zone.
 * The constructor resolves type and name through GetSensorTypeAndName, which reads the class byte
 * with the single-byte GetThermistorData overload and looks it up in SensorClassConfigDict. Every
 * read fetches the whole table again, with no caching. The constructor lets exceptions escape, so
 * an unsupported Index fails construction. The two public readings catch every exception, log it
 * and return null.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public sealed class EcRamAccessThermal : DebugExProperty, IThermal
{
    /// <summary>
    /// Pairs the ThermalType reported for a class byte with the display name used as Name.
    /// </summary>
    internal class SensorClassConfig
    {
        public ThermalType ClassType { get; init; }
        public string ClassName { get; init; } = null!;
    }

    /// <summary>
    /// Keys are the raw class byte; several classes map to ThermalType.Undefined but keep a distinct
    /// name.
    /// </summary>
    internal static readonly IReadOnlyDictionary<byte, SensorClassConfig> SensorClassConfigDict = new Dictionary<byte, SensorClassConfig>
    {
        { 0x00, new SensorClassConfig { ClassType = ThermalType.CpuExternalThermal, ClassName = "CPU" } },
        { 0x11, new SensorClassConfig { ClassType = ThermalType.VideoThermal, ClassName = "VIDEO" } },
        { 0x22, new SensorClassConfig { ClassType = ThermalType.Undefined, ClassName = "MEMORY" } },
        { 0x33, new SensorClassConfig { ClassType = ThermalType.PlatformThermal, ClassName = "OTHER" } },
        { 0x44, new SensorClassConfig { ClassType = ThermalType.AmbientThermal, ClassName = "SKIN" } },
        { 0x55, new SensorClassConfig { ClassType = ThermalType.HarddriveThermal, ClassName = "HDD" } },
        { 0x52, new SensorClassConfig { ClassType = ThermalType.MemoryThermal1, ClassName = "DIMM A" } },
        { 0x62, new SensorClassConfig { ClassType = ThermalType.MemoryThermal2, ClassName = "DIMM B" } },
        { 0x73, new SensorClassConfig { ClassType = ThermalType.ChipsetThermal, ClassName = "NB" } },
        { 0x83, new SensorClassConfig { ClassType = ThermalType.CpuInternalThermal, ClassName = "INTERNAL" } },
        { 0x91, new SensorClassConfig { ClassType = ThermalType.Undefined, ClassName = "VIDEO MEM" } },
        { 0xBB, new SensorClassConfig { ClassType = ThermalType.MemoryThermal3, ClassName = "MEM DDR" } },
        { 0x7E, new SensorClassConfig { ClassType = ThermalType.Undefined, ClassName = "CPU TEMP UNKNOWN" } },
    };

    private const string ErrorMessage = "Failure during EcRamAccessThermal.";

    /// <summary>
    /// Record size; both bounds checks and every offset calculation use it, so changing it moves
    /// every field read.
    /// </summary>
    private const int DataBlockLength = 5;

    private readonly IEcRamAccess _ecRamAccess;
    private readonly IDtpLog? _log;

    public EcRamAccessThermal(IEcRamAccess ecRamAccess, int index, IDtpLog log) : base(log)
    {
        _ecRamAccess = ecRamAccess;
        Index = index;
        _log = log;
        // Type and name are fixed at construction; an out-of-range index throws here.
        var thermalInfo = GetSensorTypeAndName();
        Type = thermalInfo.Item1;
        Name = thermalInfo.Item2;
    }

    /// <summary>
    /// Resolves the class once for the constructor; it reads only the first byte of this sensor's
    /// record.
    /// </summary>
    private (ThermalType, string) GetSensorTypeAndName()
    {
        var classType = GetThermistorData(SensorOffset.SensorClassOffset);
        if (!SensorClassConfigDict.TryGetValue(classType, out var type))
        {
            // The raw dump calls GetThermistorData again, so it fetches the table a second time.
            // That second fetch may throw and escape the constructor.
            _log?.Error(ErrorMessage).Debug($"{nameof(GetSensorTypeAndName)}: Invalid sensor class: {classType}, Raw => " +
                    $"\"{string.Join(", ", GetThermistorData())}\"");
            // An unrecognised class does not stop construction; the sensor is kept as Undefined
            // with an empty Name.
            return (ThermalType.Undefined, string.Empty);
        }
        return (type.ClassType, type.ClassName);
    }

    

    /// <summary>
    /// The reply holds one 5-byte record per sensor: class, temperature, hysteresis,
    /// over-temperature, zone; this sensor's starts at Index * 5.
    /// </summary>
    private byte GetThermistorData(SensorOffset offset)
    {
        // Index is passed as the request argument and also used to pick the record from the
        // returned table.
        var fanData = _ecRamAccess.GetValue<byte[]>(EcRamMethods.TechHubGetThermistorData, (uint)Index);
        // An index past the last whole record throws NotSupportedException.
        if (Index >= fanData.Length / DataBlockLength)
            throw new NotSupportedException($"{nameof(GetThermistorData)} : Data of index-{Index} is not supported");
        // For Index 2 and TemperatureOffset the byte read is 2 * 5 + 1 = 11.
        return fanData[Index * DataBlockLength + (int)offset];
    }

    private byte[] GetThermistorData()
    {
        var fanData = _ecRamAccess.GetValue<byte[]>(EcRamMethods.TechHubGetThermistorData, (uint)Index);
        if (Index >= fanData.Length / DataBlockLength)
            throw new NotSupportedException($"{nameof(GetThermistorData)} : Data of index-{Index} is not supported");
        var start = Index * DataBlockLength;
        // For Index 1 this copies table bytes 5 to 9, giving a 5-byte array indexed from 0.
        return fanData.Where((array, index) => index >= start && index < start + DataBlockLength).ToArray();
    }

  

    public int Index { get; }

    public ThermalType Type { get; }

    public string Name { get; }

    /// <summary>
    /// Offsets of the fields inside one 5-byte record; the multi-byte readers rely on this order.
    /// </summary>
    private enum SensorOffset
    {
        SensorClassOffset = 0x00,
        TemperatureOffset = 0x01,
        HysteresisValueOffset = 0x02,
        OverTemperatureValueOffset = 0x03,
        ZoneNumberOffset = 0x04
    }

    public void ControlTemperatureZoneReadings(ZoneCommand command)
    {
        throw new NotImplementedException();
    }

    public TemperatureInfo? GetCurrentTemperatureReading()
    {
        try
        {
            // The copy is indexed from 0, so bytes 1 to 3 are temperature, hysteresis and
            // over-temperature, passed in that order. A byte of 0xF6 is read as -10.
            var thermistorDataBytes = GetThermistorData();

            // Need to cast this as sbyte so that signed math can be used.  
            return new TemperatureInfo((sbyte)thermistorDataBytes[1],
                                        (sbyte)thermistorDataBytes[2],
                                        (sbyte)thermistorDataBytes[3]);

        }
        catch (Exception error)
        {
            // Failures are logged and turned into a null reading.
            _log?.Error(ErrorMessage).Debug($"{nameof(GetCurrentTemperatureReading)}: {error}");
        }
        return null;
    }

    public int? ReadTemperatureZone()
    {
        try
        {
            // The zone byte is read as signed, so 0xFF yields -1.
            return (sbyte)GetThermistorData(SensorOffset.ZoneNumberOffset);
        }
        catch(Exception error)
        {
            // The error goes only to the log, so callers cannot tell a failed read from an absent
            // value.
            _log?.Error(ErrorMessage).Debug($"{nameof(ReadTemperatureZone)}: {error}");
        }
        return null;
    }
}
