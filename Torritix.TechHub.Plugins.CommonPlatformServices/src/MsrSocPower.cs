/*
 * Reports per-socket power, energy and power-limit readings by reading registers through IMsrTapp
 * and scaling the raw counts. The constructor first reads the unit register to derive power and
 * energy units, then seeds four RateCalculator instances with an initial energy reading so that
 * later power calls have a baseline. Power getters push a cached counter into a RateCalculator and
 * turn the energy change over elapsed time into milliwatts, energy getters scale the counter to
 * millijoules, and limit getters scale power-limit fields. Every register read goes through
 * _proc.Run and GetValue, so a read that throws is logged and yields null.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices;

using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

public partial class MsrSocPower : ISocPower
{
    private readonly IMsrTapp _msrTappCaller;

    private readonly IDtpLog _log;

    /// <summary>
    /// Holds null until CollectUnits replaces it, so if the unit register can't be read, every
    /// product with this unit is null and the scaled getters return null.
    /// </summary>
    private Lazy<float?> _powerUnit = new Lazy<float?>((float?)null);

    /// <summary>
    /// Same rule as _powerUnit: it stays null unless CollectUnits succeeds, and every energy and
    /// power getter multiplies by it.
    /// </summary>
    private Lazy<float?> _energyUnit = new Lazy<float?>((float?)null);

    public uint Id { get; }

    /// <summary>
    /// One calculator per energy counter, each holding the last scaled reading in joules, so each
    /// must only ever be fed readings of its own counter.
    /// </summary>
    public class EnergyStatusData
    {
        public RateCalculator PlatformEnergy = new ();

        public RateCalculator IACorePower = new ();

        public RateCalculator GTCorePower = new ();

        public RateCalculator PackagePower = new ();
    }

    /// <summary>
    /// Turns successive cumulative readings into a per-second rate, using the wall-clock time
    /// between two sets of Value.
    /// </summary>
    public class RateCalculator
    {
        private float? _value;

        private DateTime? _timestamp;

        public float? Value
        {
            // The getter is private, so callers can only read Rate, never the stored reading.
            private get => this._value;
            set
            {
                DateTime now = DateTime.Now;
                // Null on the first set because _timestamp is still null; the lifted comparison
                // below is then false and Rate keeps its old value.
                float? seconds = (float?)(now - this._timestamp)?.TotalSeconds;
                if (seconds > 0)
                {
                    // A reading below the previous one, or null on either side, gives a null Rate
                    // instead of a negative one; for example 100 J followed by 115 J five seconds
                    // later gives 3 J/s.
                    this.Rate = value >= this._value ? (value - this._value) / seconds : null;
                }

                // Stored even when Rate was not updated, so the next set measures from this
                // reading.
                this._value = value;
                this._timestamp = now;
            }
        }

        public virtual float? Rate { get; private set; }
    }

    private EnergyStatusData _energyStatusData = new ();

    private readonly IProcessorAffinity _proc;

    public MsrSocPower(uint socketId, IMsrTapp msrTappCaller, IDtpLog log, IGrouping<uint, IProcessorAffinity> processorAffinities)
    {
        this.Id = socketId;
        this._msrTappCaller = msrTappCaller;
        this._log = log;
        // Only the affinity with the smallest CoreId is kept and all reads go through it; First
        // throws if the group is empty.
        this._proc = processorAffinities.OrderBy(p => p.CoreId).First();
        // Must run before UpdateEnergyStatus; otherwise the baseline readings are multiplied by a
        // null unit, stored as null, and the first power call returns null.
        this.CollectUnits();
        this.UpdateEnergyStatus();
    }

    private void CollectUnits()
    {
        RaplPowerUnit? raplPowerUnit = this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.RaplPowerUnit;
            });
        });

        if (raplPowerUnit == null)
        {
            return;
        }

        // A raw field n gives a unit of 1/2^n; for example, PowerUnits 3 yields 0.125 per count
        // and EnergyStatusUnits 14 yields 1/16384.
        this._powerUnit = new Lazy<float?>(1.0f / (1 << (int?)raplPowerUnit?.PowerUnits));
        this._energyUnit = new Lazy<float?>(1.0f / (1 << (int?)raplPowerUnit?.EnergyStatusUnits));
    }

    public uint? GetIA()
    {
        var energyStatus = CpsCache.CacheGetOrUpdate<uint?>(this, ("Pp0EnergyStatus", this.Id), _ =>
        {
            return this.GetPp0EnergyStatus();
        });

        // The rate is measured against the previous Pp0 reading, from either the constructor or an
        // earlier GetIA call; a rate of 3.0 J/s returns 3000.
        this._energyStatusData.IACorePower.Value = energyStatus * _energyUnit.Value;
        var rate = this._energyStatusData.IACorePower.Rate;
        const float sec2ms = 1000;
        return rate == null ? null : (uint)(rate * sec2ms);
    }

    public uint? GetIAEnergy()
    {
        // Uses the same cache key as GetIA, so both read whatever value CpsCache holds for this
        // socket's Pp0 counter.
        var energyStatus = (float)CpsCache.CacheGetOrUpdate<uint>(this, ("Pp0EnergyStatus", this.Id), _ =>
        {
            return this.GetPp0EnergyStatus();
        });
        // Counter times energy unit gives joules; for example, 65536 counts at 1/16384 J give 4 J,
        // returned as 4000.
        var energy = energyStatus * _energyUnit?.Value;
        const float Joule2mJoule = 1000;
        return energy == null ? null : (uint)(energy * Joule2mJoule);
    }

    public uint? GetPL1LimitScaleByUnit(float powerUnit)
    {
        var pkgPowerLimit = CpsCache.CacheGetOrUpdate<PackagePowerLimit>(this, ("PkgPowerLimit", this.Id), _ =>
        {
            return this.GetPkgPowerLimit();
        });
        // The raw limit field in power-unit counts becomes watts; for example, 120 counts at 0.125
        // give 15, returned as 15000.
        var powerLimit1 = pkgPowerLimit.PackagePowerLimit1 * this._powerUnit.Value;
        const float watt2mWatt = 1000;
        return powerLimit1 == null ? null : (uint)(powerLimit1 * watt2mWatt);
    }

    public uint? GetPL2LimitScaleByUnit(float powerUnit)
    {
        var pkgPowerLimit = CpsCache.CacheGetOrUpdate<PackagePowerLimit>(this, ("PkgPowerLimit", this.Id), _ =>
        {
            return this.GetPkgPowerLimit();
        });
        // Same scaling as PL1, applied to the second limit field of the same cached register.
        var powerLimit2 = pkgPowerLimit.PackagePowerLimit2 * this._powerUnit.Value;
        const float watt2mWatt = 1000;
        return powerLimit2 == null ? null : (uint)(powerLimit2 * watt2mWatt);
    }

    public uint? GetPL4Limit()
    {
        VrCurrentConfig? vrCurrentConfig = this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.VrCurrentConfig;
            });
        });

        uint? value = vrCurrentConfig?.Pl4Value;
        // Each raw step counts as 0.125, so a raw 800 becomes 100 and is returned as 100000; a
        // failed read yields null.
        float? pl4 = value * 0.125f;
        const float watt2mWatt = 1000;
        return pl4 == null ? null : (uint)(pl4 * watt2mWatt);
    }

    public float? GetPowerUnit()
    {
        // Null until CollectUnits has derived the unit from the register.
        return this._powerUnit?.Value;
    }

    public uint? GetPsys()
    {
        var energyStatus = CpsCache.CacheGetOrUpdate<uint?>(this, ("PkgEnergyStatus", this.Id), _ =>
        {
            return this.GetPkgEnergyStatus();
        });

        this._energyStatusData.PackagePower.Value = energyStatus * _energyUnit.Value;
        var rate = this._energyStatusData.PackagePower.Rate;
        // The rate is cast to a whole number before scaling, so 3.7 J/s becomes 3 and returns
        // 3000, unlike the other power getters, which scale first.
        uint? pkgPower = (uint?)rate;
        const uint sec2ms = 1000;
        return pkgPower == null ? null : pkgPower * sec2ms;
    }

    public uint? GetPSysEnergy()
    {
        var energyStatus = (float?)CpsCache.CacheGetOrUpdate<uint?>(this, ("PkgEnergyStatus", this.Id), _ =>
        {
            return this.GetPkgEnergyStatus();
        });
        // Counter times energy unit gives joules, then multiplying by 1000 gives millijoules; a
        // null counter or unit returns null.
        var energy = energyStatus * _energyUnit?.Value;
        const float Joule2mJoule = 1000;
        return energy == null ? null : (uint)(energy * Joule2mJoule);
    }

    public uint? IntegratedGfx()
    {
        var energyStatus = CpsCache.CacheGetOrUpdate<uint?>(this, ("Pp1EnergyStatus", this.Id), _ =>
        {
            return this.GetPp1EnergyStatus();
        });

        // Measured against the previous Pp1 reading from the constructor or an earlier
        // IntegratedGfx call, then scaled from J/s to milli-units.
        this._energyStatusData.GTCorePower.Value = energyStatus * _energyUnit.Value;
        var rate = this._energyStatusData.GTCorePower.Rate;
        const float sec2ms = 1000;
        return rate == null ? null : (uint)(rate * sec2ms);
    }

    public uint? IntegratedGfxEnergy()
    {
        var energyStatus = (float?)CpsCache.CacheGetOrUpdate<uint?>(this, ("Pp1EnergyStatus", this.Id), _ =>
        {
            return this.GetPp1EnergyStatus();
        });
        var energy = energyStatus * _energyUnit?.Value;
        const float Joule2mJoule = 1000;
        return energy == null ? null : (uint)(energy * Joule2mJoule);
    }

    /// <summary>
    /// Shares the package-limit cache key with the PL1 and PL2 limit getters; returns null when the
    /// register read failed.
    /// </summary>
    public bool? PL1Enable()
    {
        var pkgPowerLimit = CpsCache.CacheGetOrUpdate<PackagePowerLimit?>(this, ("PkgPowerLimit", this.Id), _ =>
        {
            return this.GetPkgPowerLimit();
        });
        return pkgPowerLimit?.PackagePowerLimit1Enabled;
    }

    public bool? PL2Enable()
    {
        var pkgPowerLimit = CpsCache.CacheGetOrUpdate<PackagePowerLimit?>(this, ("PkgPowerLimit", this.Id), _ =>
        {
            return this.GetPkgPowerLimit();
        });
        return pkgPowerLimit?.PackagePowerLimit2Enabled;
    }

    public float? GetEnergyUnit()
    {
        return this._energyUnit.Value;
    }

    public uint? GetPlatform()
    {
        // Measured against the previous platform reading from the constructor or an earlier
        // GetPlatform call; a lower new reading gives null.
        var energyStatus = CpsCache.CacheGetOrUpdate<uint?>(this, ("PlatformEnergy", this.Id), _ =>
        {
            return this.GetPlatformEnergyCounter();
        });

        this._energyStatusData.PlatformEnergy.Value = energyStatus * _energyUnit.Value;
        var rate = this._energyStatusData.PlatformEnergy.Rate;
        const float sec2ms = 1000;
        return rate == null ? null : (uint)(rate * sec2ms);
    }

    public uint? GetPlatformEnergy()
    {
        var energyStatus = (float?)CpsCache.CacheGetOrUpdate<uint?>(this, ("PlatformEnergy", this.Id), _ =>
        {
            return this.GetPlatformEnergyCounter();
        });
        var energy = energyStatus * _energyUnit?.Value;
        const float Joule2mJoule = 1000;
        return energy == null ? null : (uint)(energy * Joule2mJoule);
    }

    /// <summary>
    /// Passes through the register value as read, with no scaling; null when the read throws.
    /// </summary>
    public CorePerfLimitReasons? GetCorePerfLimitReasons()
    {
        return this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.CorePerfLimitReasons;
            });
        });
    }

    /// <summary>
    /// Catches any exception from the read, logs its message and returns null, so callers only see
    /// a missing value.
    /// </summary>
    private T? GetValue<T>(Func<T> func)
      where T : struct
    {
        try
        {
            return func.Invoke();
        }
        catch (Exception e)
        {
            this._log.Error("failed to read register").Trace(e.Message);
        }

        return null;
    }

    /// <summary>
    /// Reads all four counters in one _proc.Run call and stores them as the first readings; this
    /// only sets a baseline and timestamp, because Rate is left untouched on a calculator's first
    /// set.
    /// </summary>
    private void UpdateEnergyStatus()
    {
        uint? platformEnergyCounter = null;
        uint? pp0EnergyStatus = null;
        uint? pp1EnergyStatus = null;
        uint? pkgEnergyStatus = null;
        this._proc.Run(() =>
        {
            platformEnergyCounter = this.GetValue(() =>
            {
                return this._msrTappCaller.PlatformEnergyCounter;
            });
            pp0EnergyStatus = this.GetValue(() =>
            {
                return this._msrTappCaller.Pp0EnergyStatus;
            });
            pp1EnergyStatus = this.GetValue(() =>
            {
                return this._msrTappCaller.Pp1EnergyStatus;
            });
            pkgEnergyStatus = this.GetValue(() =>
            {
                return this._msrTappCaller.PkgEnergyStatus;
            });
        });
        this._energyStatusData.PlatformEnergy.Value = platformEnergyCounter * _energyUnit.Value;
        this._energyStatusData.IACorePower.Value = pp0EnergyStatus * _energyUnit.Value;
        this._energyStatusData.GTCorePower.Value = pp1EnergyStatus * _energyUnit.Value;
        this._energyStatusData.PackagePower.Value = pkgEnergyStatus * _energyUnit.Value;
    }

    /// <summary>
    /// Refresh delegate for the Pp0 cache key, shared by GetIA and GetIAEnergy.
    /// </summary>
    private uint? GetPp0EnergyStatus()
    {
        return this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.Pp0EnergyStatus;
            });
        });
    }

    /// <summary>
    /// Refresh delegate for the Pp1 cache key, shared by IntegratedGfx and IntegratedGfxEnergy.
    /// </summary>
    private uint? GetPp1EnergyStatus()
    {
        return this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.Pp1EnergyStatus;
            });
        });
    }

    /// <summary>
    /// Refresh delegate for the platform cache key, shared by GetPlatform and GetPlatformEnergy.
    /// </summary>
    private uint? GetPlatformEnergyCounter()
    {
        return this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.PlatformEnergyCounter;
            });
        });
    }

    /// <summary>
    /// Refresh delegate for the package energy cache key, shared by GetPsys and GetPSysEnergy.
    /// </summary>
    private uint? GetPkgEnergyStatus()
    {
        return this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.PkgEnergyStatus;
            });
        });
    }

    /// <summary>
    /// Refresh delegate for the package-limit cache key, shared by the PL1 and PL2 limit and enable
    /// getters.
    /// </summary>
    private PackagePowerLimit? GetPkgPowerLimit()
    {
        return this._proc.Run(() =>
        {
            return this.GetValue(() =>
            {
                return this._msrTappCaller.PkgPowerLimit;
            });
        });
    }

    public uint? GetPL1Limit() => throw new NotImplementedException();
    public uint? GetPL1TimeWindow() => throw new NotImplementedException();
    public uint? GetPL2Limit() => throw new NotImplementedException();
    public uint? GetPackageTimeLimitMax() => throw new NotImplementedException();
    public bool? PowerLimitEnable() => throw new NotImplementedException();
    public uint? GetPowerLimitLock() => throw new NotImplementedException();
    public uint? GetPowerMax() => throw new NotImplementedException();
    public uint? GetPowerMin() => throw new NotImplementedException();
    public uint? GetThermalDesignPower() => throw new NotImplementedException();
    public float? GetTimeUnit() => throw new NotImplementedException();
    public uint? GetPL1LimitByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
    public uint? GetPL2LimitByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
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
    public bool? GetPL1EnableByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
    public bool? GetPL2EnableByInterface(RAPLInterface interfaceType) => throw new NotImplementedException();
    public ISocStates GetSocStates() => throw new NotImplementedException();
}
