/*
 * Exposes one fan, chosen by its index, through IA3Caller.SendA3CmdRetVal, which takes a
 * FanRequest subcommand, the fan index and a state byte and returns a 16-bit value in which 0xFFFF
 * means an error. The state read and the state write turn that error value into a DtpException.
 * The numeric reads go through GetFanDataByA3Command and turn the error value, or any exception,
 * into null. Nominal speed, tolerance and the two sample counts are fetched through
 * CpsCache.CacheGetOrAdd with keys built from the method name, the index and the state, while
 * current state and current speed call the hardware directly.
 */
using System;
using System.Runtime.Versioning;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

[SupportedOSPlatform("windows")]
public class A3CallerFan : IFan
{
    /// <summary>
    /// Subcommand codes passed as the first byte of each SendA3CmdRetVal request.
    /// </summary>
    private enum FanRequest
    {
        CurrentState = 0x0,
        SetCurrentState = 0x1,
        CurrentSpeed = 0x2,
        NominalSpeed = 0x4,
        SpeedTolerance = 0x5,
        NumberValidSamples = 0x6,
        NumberSamplingIntervals = 0x7,
    }

    private readonly IA3Caller _caller;
    private readonly IDtpLog? _log;

    public int Index { get; }

    public FanType Type { get; }

    public string Name { get; }

    public ItemId ItemId { get; }

    public A3CallerFan(int index, FanType fanType, string name, IA3Caller caller, IDtpLog? log)
    {
        Index = index;
        Type = fanType;
        Name = name;
        _caller = caller;
        _log = log;
    }

    /// <summary>
    /// Shared read path for the numeric getters. It sends subCmd with the fan index and bh and
    /// returns the raw 16-bit reply as an int; for example, a reply of 0x0BB8 yields 3000. Both the
    /// 0xFFFF error value and any thrown exception become null after a debug log, so no exception
    /// leaves this method.
    /// </summary>
    private int? GetFanDataByA3Command(byte subCmd, byte bh)
    {
        string logArguments = $"subCmd-{subCmd},Index-{Index},FanStatus-{bh}";
        try
        {
            // Index is cast to byte, so only its low eight bits reach the call.
            ushort ax = _caller.SendA3CmdRetVal(subCmd, (byte)Index, bh);
            if (ax == 0xFFFF)
            {
                _log?.Debug($"{nameof(GetFanDataByA3Command)},{logArguments}: A3 error occurred");
                return null;
            }

            return ax;
        }
        catch (Exception e)
        {
            _log?.Debug(e, logArguments);
        }

        return null;
    }

    public FanState GetCurrentState()
    {
        // FanAutoSpeed fills the state byte only because the request takes one; a 0xFFFF reply is
        // reported as a missing fan.
        ushort result = _caller.SendA3CmdRetVal((byte)FanRequest.CurrentState, (byte)Index, (byte)FanState.FanAutoSpeed);

        if (result == 0xFFFF)
        {
            throw new DtpException("Fan does not exist.");
        }
        else
        {
            // The cast does no range check, so a reply with no matching member still becomes a
            // FanState value.
            return (FanState)result;
        }
    }

    public void SetCurrentState(FanState fanState)
    {
        // Unlike the numeric getters, a 0xFFFF reply here throws instead of being swallowed.
        ushort result = _caller.SendA3CmdRetVal((byte)FanRequest.SetCurrentState, (byte)Index, (byte)fanState);
        if (result == 0xFFFF)
        {
            throw new DtpException("Function not supported.");
        }
    }

    public int? GetCurrentSpeed()
    {
        return GetFanDataByA3Command((byte)FanRequest.CurrentSpeed, (byte)FanState.FanAutoSpeed);
    }

    public int? GetNominalSpeed(FanState fanState)
    {
        // The cache key pairs the method name and Index with fanState, so each state gets its own
        // entry.
        return CpsCache.CacheGetOrAdd<int?>(this, (nameof(GetNominalSpeed), Index, fanState), _ => { return GetFanDataByA3Command((byte)FanRequest.NominalSpeed, (byte)fanState); });
    }

    public int? GetSpeedTolerance(FanState fanState)
    {
        return CpsCache.CacheGetOrAdd<int?>(this, (nameof(GetSpeedTolerance), Index, fanState), _ => GetFanDataByA3Command((byte)FanRequest.SpeedTolerance, (byte)fanState));
    }

    public int? GetNumberValidSamples()
    {
        // Sample counts take no state, so null fills the key's third slot and FanAutoSpeed fills
        // the request's state byte.
        return CpsCache.CacheGetOrAdd<int?>(this, (nameof(GetNumberValidSamples), Index, null), _ => GetFanDataByA3Command((byte)FanRequest.NumberValidSamples, (byte)FanState.FanAutoSpeed));
    }

    public int? GetNumberSamplingIntervals()
    {
        return CpsCache.CacheGetOrAdd<int?>(this, (nameof(GetNumberSamplingIntervals), Index, null), _ => GetFanDataByA3Command((byte)FanRequest.NumberSamplingIntervals, (byte)FanState.FanAutoSpeed));
    }
}
