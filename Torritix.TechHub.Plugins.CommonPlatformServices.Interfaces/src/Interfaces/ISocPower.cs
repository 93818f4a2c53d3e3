/*
 * Declares SoC power readings: IA, graphics, platform and Psys power and energy, PL1, PL2 and PL4
 * limits and enables, power, time and energy units, TDP levels 1 and 2, and perf limit reasons.
 * Most getters are nullable, and Id is a plain uint.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ISocPower
    {
        public uint? GetIA();
        public uint? GetIAEnergy();
        public uint? IntegratedGfx();
        public uint? IntegratedGfxEnergy();
        public bool? PL1Enable();
        public uint? GetPL1Limit();
        public uint? GetPL1TimeWindow();
        public bool? PL2Enable();
        public uint? GetPL2Limit();
        public uint? GetPL4Limit();
        public uint? GetPsys();
        public uint? GetPSysEnergy();
        public uint? GetPackageTimeLimitMax();
        public bool? PowerLimitEnable();
        public uint? GetPowerLimitLock();
        public uint? GetPowerMax();
        public uint? GetPowerMin();
        public float? GetPowerUnit();
        public uint? GetThermalDesignPower();
        public float? GetTimeUnit();

        public float? GetEnergyUnit();

        public uint? GetPlatform();

        public uint? GetPlatformEnergy();

        /// <summary>
        /// powerUnit is a plain float while GetPowerUnit returns float?, so a caller must resolve a
        /// null unit before calling the ScaleByUnit methods.
        /// </summary>
        public uint? GetPL1LimitScaleByUnit(float powerUnit);

        public uint? GetPL2LimitScaleByUnit(float powerUnit);

        /// <summary>
        /// RAPLInterface names the source explicitly: Ipf is 0, CpuMmio is 1 and Msr is 2.
        /// </summary>
        public uint? GetPL1LimitByInterface(RAPLInterface interfaceType);

        public uint? GetPL2LimitByInterface(RAPLInterface interfaceType);

        /// <summary>
        /// Level 1 and level 2 each have the same seven getters: minimum, maximum and configurable
        /// TDP in raw and ScaleByUnit forms, plus a TDP ratio.
        /// </summary>
        public float? GetMinimumPackagePowerLevel1();
        public float? GetMinimumPackagePowerLevel1ScaleByUnit(float powerUnit);
        public float? GetMaximumPackagePowerLevel1();
        public float? GetMaximumPackagePowerLevel1ScaleByUnit(float powerUnit);
        public float? GetConfigurableTdpLevel1();
        public float? GetConfigurableTdpLevel1ScaleByUnit(float powerUnit);
        public float? GetTdpRatioLevel1();

        public float? GetMinimumPackagePowerLevel2();
        public float? GetMinimumPackagePowerLevel2ScaleByUnit(float powerUnit);
        public float? GetMaximumPackagePowerLevel2();
        public float? GetMaximumPackagePowerLevel2ScaleByUnit(float powerUnit);
        public float? GetConfigurableTdpLevel2();
        public float? GetConfigurableTdpLevel2ScaleByUnit(float powerUnit);
        public float? GetTdpRatioLevel2();

        public CorePerfLimitReasons? GetCorePerfLimitReasons();
        public bool? GetPL1EnableByInterface(RAPLInterface interfaceType);
        public bool? GetPL2EnableByInterface(RAPLInterface interfaceType);
        /// <summary>
        /// Returns the same ISocStates type that ISoc exposes as SocStates.
        /// </summary>
        ISocStates GetSocStates();
        uint Id { get; }
    }
}
