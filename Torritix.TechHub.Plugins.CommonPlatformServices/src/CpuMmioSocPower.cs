/*
 * Reads a socket's package power limits and its configurable TDP level 1 and 2 settings over CPU
 * MMIO, and scales them into power values. Each working getter goes through
 * CpsCache.CacheGetOrUpdate with a key made of a register name and the socket Id. It passes a
 * factory that reads the register through the chosen affinity entry and GetValue. Getters with the
 * same key share one entry: all the PL1/PL2 getters use "PackagePowerLimit", and each TDP level
 * has its own key. Read failures are logged and become null instead of exceptions.
 */
using System;
using System.Linq;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class CpuMmioSocPower : ISocPower
    {
        private readonly ICpuMmioTapp _cpuMmioCaller;
        private readonly IDtpLog _log;

        /// <summary>
        /// The affinity entry with the lowest CoreId in the socket's group; every register read for
        /// this socket runs through it.
        /// </summary>
        private readonly IProcessorAffinity _proc;

        public CpuMmioSocPower(uint socketId,
            ICpuMmioTapp cpuMmioCaller,
            IDtpLog log,
            IGrouping<uint, IProcessorAffinity> processorAffinities)
        {
            _cpuMmioCaller = cpuMmioCaller;
            _log = log;
            Id = socketId;

            // Ordering by CoreId makes the choice independent of the grouping's enumeration order;
            // an empty grouping makes First throw InvalidOperationException, so construction
            // fails.
            _proc = processorAffinities.OrderBy(p => p.CoreId).First();
            
        }

        public uint Id { get; }
        public uint? GetIA() => throw new System.NotImplementedException();
        public uint? GetIAEnergy() => throw new System.NotImplementedException();
        public uint? IntegratedGfx() => throw new System.NotImplementedException();
        public uint? IntegratedGfxEnergy() => throw new System.NotImplementedException();
        /// <summary>
        /// Uses the same key as PL2Enable and the PL1/PL2 limit getters, so all four read fields of
        /// one PackagePowerLimit entry for this socket.
        /// </summary>
        public bool? PL1Enable() => CpsCache.CacheGetOrUpdate<
            PackagePowerLimit>(this, ("PackagePowerLimit", Id),
            _ => GetPackagePowerLimitRegisterValue()).PackagePowerLimit1Enabled;

        public uint? GetPL1Limit() => throw new System.NotImplementedException();

        /// <summary>
        /// Scales the raw PL1 field as raw times powerUnit times 1000, and the uint cast drops any
        /// fraction: raw 120 with powerUnit 0.125 gives 15, then 15000.
        /// </summary>
        public uint? GetPL1LimitScaleByUnit(float powerUnit) =>
            (uint)(CpsCache.CacheGetOrUpdate<
                    PackagePowerLimit>(this, ("PackagePowerLimit", Id),
                    _ => GetPackagePowerLimitRegisterValue()).PackagePowerLimit1 * powerUnit *
                1000);


        public uint? GetPL1TimeWindow() => throw new System.NotImplementedException();

        public bool? PL2Enable() => CpsCache.CacheGetOrUpdate<
            PackagePowerLimit>(this, ("PackagePowerLimit", Id),
            _ => GetPackagePowerLimitRegisterValue()).PackagePowerLimit2Enabled;

        public uint? GetPL2Limit() => throw new System.NotImplementedException();

        /// <summary>
        /// Same scaling as GetPL1LimitScaleByUnit, applied to the PL2 field of the same entry.
        /// </summary>
        public uint? GetPL2LimitScaleByUnit(float powerUnit) =>
            (uint)(CpsCache.CacheGetOrUpdate<
                    PackagePowerLimit>(this, ("PackagePowerLimit", Id),
                    _ => GetPackagePowerLimitRegisterValue()).PackagePowerLimit2 * powerUnit *
                1000);


        public uint? GetPL4Limit() => throw new System.NotImplementedException();
        public uint? GetPsys() => throw new System.NotImplementedException();
        public uint? GetPSysEnergy() => throw new System.NotImplementedException();
        public uint? GetPackageTimeLimitMax() => throw new System.NotImplementedException();
        public bool? PowerLimitEnable() => throw new System.NotImplementedException();
        public uint? GetPowerLimitLock() => throw new System.NotImplementedException();
        public uint? GetPowerMax() => throw new System.NotImplementedException();
        public uint? GetPowerMin() => throw new System.NotImplementedException();
        public float? GetPowerUnit() => throw new System.NotImplementedException();
        public uint? GetThermalDesignPower() => throw new System.NotImplementedException();
        public float? GetTimeUnit() => throw new System.NotImplementedException();
        public float? GetEnergyUnit() => throw new System.NotImplementedException();
        public uint? GetPlatform() => throw new System.NotImplementedException();
        public uint? GetPlatformEnergy() => throw new System.NotImplementedException();
        public uint? GetPL1LimitByInterface(RAPLInterface interfaceType) => throw new System.NotImplementedException();
        public uint? GetPL2LimitByInterface(RAPLInterface interfaceType) => throw new System.NotImplementedException();
        /// <summary>
        /// A zero scaled minimum returns null. Any other value triggers a second lookup under the
        /// same key, and its product is returned. For example, raw 200 with powerUnit 0.125 gives
        /// 25, and raw 0 gives null.
        /// </summary>
        public float? GetMinimumPackagePowerLevel1ScaleByUnit(float powerUnit) =>
            CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel1", Id),
                _ => GetConfigurableTDPLevel1RegisterValue()).MinimumPackagePower * powerUnit is 0
                ? null
                : CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel1", Id),
                    _ => GetConfigurableTDPLevel1RegisterValue()).MinimumPackagePower * powerUnit;

        /// <summary>
        /// Same zero-to-null rule, applied to MaximumPackagePower of the level 1 entry.
        /// </summary>
        public float? GetMaximumPackagePowerLevel1ScaleByUnit(float powerUnit) =>
            CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel1", Id),
                _ => GetConfigurableTDPLevel1RegisterValue()).MaximumPackagePower * powerUnit is 0 ?
                null :
                CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel1", Id),
                    _ => GetConfigurableTDPLevel1RegisterValue()).MaximumPackagePower * powerUnit;

        /// <summary>
        /// No zero check here, so a zero PackageDtp is returned as 0 rather than null, unlike the
        /// minimum and maximum getters.
        /// </summary>
        public float? GetConfigurableTdpLevel1ScaleByUnit(float powerUnit) =>
            CpsCache.CacheGetOrUpdate<
                ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel1", Id),
                _ => GetConfigurableTDPLevel1RegisterValue()).PackageDtp * powerUnit;



        /// <summary>
        /// Only multiplies by 100, with no unit scaling, so a DtpRatio of 28 is returned as 2800.
        /// </summary>
        public float? GetTdpRatioLevel1() => CpsCache.CacheGetOrUpdate<
            ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel1", Id),
            _ => GetConfigurableTDPLevel1RegisterValue()).DtpRatio * 100u;

        /// <summary>
        /// Level 2 uses its own "ConfigurableTDPLevel2" key and reader, so the two levels never
        /// share an entry.
        /// </summary>
        public float? GetMinimumPackagePowerLevel2ScaleByUnit(float powerUnit) =>
            CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel2", Id),
                _ => GetConfigurableTDPLevel2RegisterValue()).MinimumPackagePower * powerUnit is 0
                ? null
                : CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel2", Id),
                    _ => GetConfigurableTDPLevel2RegisterValue()).MinimumPackagePower * powerUnit;

        public float? GetMaximumPackagePowerLevel2ScaleByUnit(float powerUnit) =>
            CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel2", Id),
                _ => GetConfigurableTDPLevel2RegisterValue()).MaximumPackagePower * powerUnit is 0
                ? null
                : CpsCache.CacheGetOrUpdate<ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel2", Id),
                    _ => GetConfigurableTDPLevel2RegisterValue()).MaximumPackagePower * powerUnit;

        /// <summary>
        /// Level 2 TDP scaled by powerUnit; as for level 1, zero stays 0.
        /// </summary>
        public float? GetConfigurableTdpLevel2ScaleByUnit(float powerUnit) =>
            CpsCache.CacheGetOrUpdate<
                ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel2", Id),
                _ => GetConfigurableTDPLevel2RegisterValue()).PackageDtp * powerUnit;

        /// <summary>
        /// Level 2 ratio times 100, as in GetTdpRatioLevel1.
        /// </summary>
        public float? GetTdpRatioLevel2() => CpsCache.CacheGetOrUpdate<
            ConfigurableTDPLevel>(this, ("ConfigurableTDPLevel2", Id),
            _ => GetConfigurableTDPLevel2RegisterValue()).DtpRatio * 100u;

        /// <summary>
        /// Factory for the "PackagePowerLimit" key: runs the MMIO property read through _proc, and
        /// GetValue turns a failing read into null.
        /// </summary>
        private PackagePowerLimit? GetPackagePowerLimitRegisterValue()
        {
            return _proc.Run(() => GetValue(() => _cpuMmioCaller.PackagePowerLimit));
        }

        /// <summary>
        /// Factory for the level 1 key; the level 2 reader below differs only in the register
        /// property it reads.
        /// </summary>
        private ConfigurableTDPLevel? GetConfigurableTDPLevel1RegisterValue()
        {
            return _proc.Run(() => GetValue(() => _cpuMmioCaller.ConfigurableTDPLevel1));
        }

        private ConfigurableTDPLevel? GetConfigurableTDPLevel2RegisterValue()
        {
            return _proc.Run(() => GetValue(() => _cpuMmioCaller.ConfigurableTDPLevel2));
        }

        public CorePerfLimitReasons? GetCorePerfLimitReasons() => throw new System.NotImplementedException();
        public float? GetMinimumPackagePowerLevel1() => throw new System.NotImplementedException();

        public float? GetMaximumPackagePowerLevel1() => throw new System.NotImplementedException();

        public float? GetConfigurableTdpLevel1() => throw new System.NotImplementedException();
        public float? GetMinimumPackagePowerLevel2() => throw new System.NotImplementedException();

        public float? GetMaximumPackagePowerLevel2() => throw new System.NotImplementedException();
        public float? GetConfigurableTdpLevel2() => throw new System.NotImplementedException();
        public ISocStates GetSocStates() => throw new System.NotImplementedException();
        public bool? GetPL1EnableByInterface(RAPLInterface interfaceType) => throw new System.NotImplementedException();

        public bool? GetPL2EnableByInterface(RAPLInterface interfaceType) => throw new System.NotImplementedException();

        /// <summary>
        /// Runs the read delegate and, on any exception, logs it and returns null, so callers see a
        /// failed read only as null. The log gets ex.Message only, not the stack trace. The struct
        /// constraint makes T? a Nullable&lt;T&gt;.
        /// </summary>
        private T? GetValue<T>(Func<T> func)
            where T : struct
        {
            try
            {
                return func();
            }

            catch (Exception ex)
            {
                _log.Error("failed to read MMIO").Trace(ex.Message);
                return null;
            }
        }
    }
}
