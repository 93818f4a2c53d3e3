/*
 * Reads and controls thermal sensors by filling a Regs value with request codes, passing it by
 * reference to IA3Caller.ExecSmi, and decoding the reply left in that same value. Each instance is
 * bound to one sensor Index, which both read requests carry. The two read methods log and return
 * null when Ax comes back as 0xFFFF or the call throws. The zone control method lets exceptions
 * propagate and throws a DtpException when IsCommandSuccess rejects Ax.
 */
using System.Runtime.Versioning;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

[SupportedOSPlatform("windows")]
public class A3CallerThermal : IThermal
{
    #region Enumerations

    /// <summary>
    /// These values are cast to byte and written into Ah to select the operation, so each must fit
    /// in one byte.
    /// </summary>
    private enum ThermalRequest : int
    {
        CurrentTemperature = 0x10,
        ZoneTemperature = 0x12
    }

    /// <summary>
    /// Used only with ZoneTemperature requests and written into Bl; StartStopTrending also carries
    /// a ZoneCommand value in Bh.
    /// </summary>
    private enum ZoneRequest : int
    {
        Clear = 0x00,
        StartStopTrending = 0x01,
        Read = 0x02
    }
        
    #endregion

    private readonly IA3Caller _caller;
    private readonly byte _A3Al = 0xA3;
    private readonly IDtpLog _log;

    public int Index { get; }
    public ThermalType Type { get; }
    public string Name { get; }

    public A3CallerThermal(int index, ThermalType type, string name, IA3Caller caller,IDtpLog log)
    {
        Index = index;
        Type = type;
        Name = name;
        _caller = caller;
        _log = log;
    }
        
    public TemperatureInfo? GetCurrentTemperatureReading()
    {
        var reg = new Regs();
        reg.H.Al = _A3Al;
        reg.H.Ah = (byte)ThermalRequest.CurrentTemperature;
        // The cast keeps only the low 8 bits of Index, so an index of 256 is sent as 0.
        reg.H.Bl = (byte)Index;
        try
        {
            _caller.ExecSmi(ref reg);
            if (reg.W.Ax == 0xFFFF)
            {
                _log?.Debug($"{nameof(GetCurrentTemperatureReading)},Index-{Index}: Invalid sensor index");
                return null;
            }
            // Al, Bl and Bh are each reinterpreted as signed, so a byte of 0xFE yields -2 rather
            // than 254.
            return new TemperatureInfo((sbyte)reg.H.Al, (sbyte)reg.H.Bl, (sbyte)reg.H.Bh);
        }
        catch (Exception e)
        {
            _log?.Debug($"{nameof(GetCurrentTemperatureReading)},Index-{Index}: Unexpected exception is thrown: {e}");
        }
        // Reached only after an exception has been logged.
        return null;
    }

    public int? ReadTemperatureZone()
    {
        var reg = new Regs();
        reg.H.Al = _A3Al;
        reg.H.Ah = (byte)ThermalRequest.ZoneTemperature;
        reg.H.Bl = (byte)ZoneRequest.Read;
        reg.H.Bh = (byte)Index;
        try
        {
            _caller.ExecSmi(ref reg);
            if (reg.W.Ax == 0xFFFF)
            {
                _log?.Debug($"{nameof(ReadTemperatureZone)},Index-{Index}: Invalid sensor index");
                return null;
            }
            // Casting the word to sbyte keeps only its low byte as a signed value, so an Ax of
            // 0x00F6 gives -10.
            return (sbyte)reg.W.Ax;
        }
        catch (Exception e)
        {
            _log?.Debug($"{nameof(ReadTemperatureZone)},Index-{Index}: Unexpected exception is thrown: {e}");
        }
        return null;
    }

    public void ControlTemperatureZoneReadings(ZoneCommand command)
    {
        var reg = new Regs();
        reg.H.Al = _A3Al;
        reg.H.Ah = (byte)ThermalRequest.ZoneTemperature;
        reg.H.Bl = (byte)ZoneRequest.Clear;
        // Clear sends only the Clear sub-request, while any other command switches to
        // StartStopTrending and passes the command's numeric value in Bh.
        if (command != ZoneCommand.Clear)
        {
            reg.H.Bl = (byte)ZoneRequest.StartStopTrending;
            reg.H.Bh = (byte)command;
        }

        _caller.ExecSmi(ref reg);
        // Unlike the read methods, ExecSmi exceptions are not caught here, and a rejected status
        // becomes a DtpException that shows Ax in hex.
        if (!_caller.IsCommandSuccess(reg.W.Ax))
        {
            throw new Sdk.Exceptions.DtpException($"A3 error occurred (AX is 0x{reg.W.Ax:X})");
        }
    }
}
