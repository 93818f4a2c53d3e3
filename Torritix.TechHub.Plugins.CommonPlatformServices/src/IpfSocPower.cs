/*
 * Reads power telemetry and limits for one SoC socket from the IPF client. It builds dotted keys
 * under the Platform.SOC.Power domain and fetches them through the inherited GetValue and
 * GetString helpers. Each value getter follows one shape: in throwing mode it first calls
 * ThrowIfNotFirstSocSocketId with the socket Id, then reads its key, then turns a missing value
 * into null or an exception, and some getters then post-process the raw number. The instance holds
 * only constructor-set fields and no cached readings, so the getters may be called in any order.
 * GetSocStates hands back a separate object built from the same client and log.
 */
using System;

using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public class IpfSocPower : IpfBase, ISocPower
{
    /// <summary>
    /// Prefix shared by every key this class reads; Path appends the property name after a dot.
    /// </summary>
    private const string IpfSocPowerDomain = "Platform.SOC.Power";

    private readonly IIntelIpfClient _ipfClient;
    private readonly IDtpLog         _log;
    /// <summary>
    /// Copy of the flag also handed to the base class. Here it turns on the socket check at the
    /// start of each getter and decides whether a missing value becomes null or an exception.
    /// </summary>
    private readonly bool            _throwIfValueIsNotPresent;

    /// <summary>
    /// Socket number given at construction. It goes to ThrowIfNotFirstSocSocketId but is not part
    /// of any key, so every instance reads the same Platform.SOC.Power keys.
    /// </summary>
    public uint Id { get; }

    /// <summary>
    /// Builds the full key: Path("PL1.Limit") gives Platform.SOC.Power.PL1.Limit, because nested
    /// names already carry their own dots.
    /// </summary>
    private static string Path(string name) { return $"{IpfSocPowerDomain}.{name}"; }

    /// <summary>
    /// The client and log go to the base for reads and are also kept here, because GetSocStates
    /// needs them to build its SocStates instance.
    /// </summary>
    public IpfSocPower(uint socketId, IIntelIpfClient ipfClient, IDtpLog log, bool throwIfValueIsNotPresent = true) :
        base(ipfClient, log, throwIfValueIsNotPresent)
    {
        Id                        = socketId;
        _ipfClient                = ipfClient;
        _log                      = log;
        _throwIfValueIsNotPresent = throwIfValueIsNotPresent;
    }

    /// <summary>
    /// The socket check runs before any read, so in throwing mode a disallowed Id fails without
    /// touching the client. A null read returns null in non-throwing mode and raises
    /// NotImplementedException in throwing mode; a present value is returned unchanged. Most
    /// getters below repeat this shape with another key, and those that differ are noted at their
    /// own lines.
    /// </summary>
    public uint? GetIA()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("IA"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetIAEnergy()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("IAEnergy"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPackageTimeLimitMax()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PackageTimeLimitMax"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPL1Limit()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        // The PL limits are read from nested keys such as PL1.Limit, PL2.Limit and PL4.Limit.
        var value = GetValue<uint>(Path("PL1.Limit"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPL1TimeWindow()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PL1.TimeWindow"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPL2Limit()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PL2.Limit"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPL4Limit()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PL4.Limit"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPowerLimitLock()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PowerLimitLock"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPowerMax()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PowerMax"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPowerMin()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PowerMin"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public float? GetPowerUnit()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        // ConvertUnit turns the raw exponent into a fraction before the null test, and it keeps
        // null as null, so null still means the key was missing. A raw 3 returns 0.125.
        var value = ConvertUnit(GetValue<uint>(Path("PowerUnit")));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPsys()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("PSys"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? GetPSysEnergy()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        // Only the raw reading is null-checked; the scaling happens on the return line.
        var rawResult = GetValue<uint>(Path("PSysEnergy"));
        if (rawResult is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        // Divides the raw count by 16384 and multiplies by 1000 in float, then truncates to uint.
        // A raw 8192 gives 0.5 * 1000 = 500, and a raw 20000 gives about 1220.7, returned as 1220.
        return (uint?)(rawResult / 16384f * 1000);
    }

    public uint? GetThermalDesignPower()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        const string key   = "ThermalDesignPower";
        var          value = GetValue<uint>(Path(key));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? IntegratedGfx()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("IntegratedGfx"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public uint? IntegratedGfxEnergy()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("IntegratedGfxEnergy"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public bool? PL1Enable()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        const string key   = "PL1.Enable";
        // The PL1 and PL2 enable states are read as text, unlike PowerLimitEnable, which is read
        // as a boolean.
        var          value = GetString(Path(key));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        // Only a missing string takes the null-or-throw branch. A present string other than
        // Enabled or Disabled still yields null, even in throwing mode.
        return GetPowerLimitEnabledState(value);
    }

    public bool? PL2Enable()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetString(Path("PL2.Enable"));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return GetPowerLimitEnabledState(value);
    }

    public bool? PowerLimitEnable()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        const string key   = "PowerLimitEnable";
        // Read directly as a boolean, so no string mapping applies.
        var          value = GetValue<bool>(Path(key));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    public float? GetTimeUnit()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        // Uses the same exponent-to-fraction conversion as GetPowerUnit: a raw 0 returns 1 and a
        // raw 10 returns 1/1024.
        var value = ConvertUnit(GetValue<uint>(Path("TimeUnit")));
        if (value is null)
        {
            if (!_throwIfValueIsNotPresent)
                return null;
            throw new NotImplementedException();
        }

        return value;
    }

    /// <summary>
    /// Builds a new SocStates on each call and calls Refresh before returning it, so the caller
    /// receives an instance that has already been refreshed. No missing-value handling applies
    /// here.
    /// </summary>
    public ISocStates GetSocStates()
    {
        if (_throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = new SocStates(_ipfClient, _log);
        value.Refresh();

        return value;
    }

    /// <summary>
    /// Matches the exact text, case-sensitively. Any other text, including different capitalisation
    /// or surrounding spaces, maps to null.
    /// </summary>
    private static bool? GetPowerLimitEnabledState(string data)
    {
        switch (data)
        {
            case "Enabled":
                return true;
            case "Disabled":
                return false;
            default:
                return null;
        }
    }

    private static float? ConvertUnit(uint? unit)
    {
        // Computes 2 to the power of minus the raw value as a float, and a null input stays null.
        // The shift is on a 32-bit int, where C# uses only the low five bits of the count, so a
        // raw 32 behaves like 0 and gives 1.
        return unit.HasValue ? 1f / (1 << (int)unit) : null;
    }

    public uint? GetPL1LimitScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public uint? GetPL2LimitScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public uint? GetPL1LimitByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
    public uint? GetPL2LimitByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
    public bool? GetPL1EnableByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
    public bool? GetPL2EnableByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
    public float? GetEnergyUnit() => throw new NotImplementedException();
    public uint? GetPlatform() => throw new NotImplementedException();
    public uint? GetPlatformEnergy() => throw new NotImplementedException();
    public float? GetMinimumPackagePowerLevel1() => throw new NotImplementedException();
    public float? GetMinimumPackagePowerLevel1ScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public float? GetMaximumPackagePowerLevel1() => throw new NotImplementedException();
    public float? GetMaximumPackagePowerLevel1ScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public float? GetConfigurableTdpLevel1() => throw new NotImplementedException();
    public float? GetConfigurableTdpLevel1ScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public float? GetTdpRatioLevel1() => throw new NotImplementedException();
    public float? GetMinimumPackagePowerLevel2() => throw new NotImplementedException();
    public float? GetMinimumPackagePowerLevel2ScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public float? GetMaximumPackagePowerLevel2() => throw new NotImplementedException();
    public float? GetMaximumPackagePowerLevel2ScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public float? GetConfigurableTdpLevel2() => throw new NotImplementedException();
    public float? GetConfigurableTdpLevel2ScaleByUnit(float powerUnit) => throw new NotImplementedException();
    public float? GetTdpRatioLevel2() => throw new NotImplementedException();
    public CorePerfLimitReasons? GetCorePerfLimitReasons() => throw new NotImplementedException();
}
