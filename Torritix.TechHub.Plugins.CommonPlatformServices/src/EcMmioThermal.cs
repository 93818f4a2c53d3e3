/*
 * Represents one thermal sensor whose temperature is read through an MMIO caller: each reading
 * sends the sensor's Index as a one-byte request, parses temperature and class from the reply's
 * data, discards the class and wraps the temperature in a TemperatureInfo.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

internal class EcMmioThermal(int index, ThermalType type, string name, IMmioCaller caller, IDtpLog log) : DebugExProperty(log), IThermal
{
    private readonly IMmioCaller _caller = caller;
    private readonly IDtpLog? _log = log;

    public int Index { get; init; } = index;

    public ThermalType Type { get; init; } = type;

    public string Name { get; init; } = name;

    public void ControlTemperatureZoneReadings(ZoneCommand command)
    {
        throw new NotImplementedException();
    }

    public TemperatureInfo? GetCurrentTemperatureReading()
    {
        // The cast keeps only the low byte of Index, so an Index of 256 would address sensor 0.
        MmioBuffer ret = EcMmioThermalRequest.SendThermalTemperatureAndClassRequest(_caller, [(byte)Index]);
        var (temperature, _) = EcMmioThermalHelper.GetThermalTemperatureAndClass(ret.Data.Data);

        return new TemperatureInfo(temperature);
    }

    public int? ReadTemperatureZone()
    {
        throw new NotImplementedException();
    }
}
