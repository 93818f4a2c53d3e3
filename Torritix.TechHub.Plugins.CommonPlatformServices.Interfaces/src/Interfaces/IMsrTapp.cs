/*
 * Exposes MSR registers. Because it extends ITappMarker, it is reachable through GetTapp, and
 * IDataRetrieverMethodsSet holds one as MsrTappCaller. Energy counters are raw uint values, and
 * the ThermalStatus, TemperatureTarget and PackagePowerLimit types are shared with ICpuMmioTapp.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IMsrTapp  : ITappMarker
    {
        ThermalStatus ThermalStatus { get; }
        TemperatureTarget TemperatureTarget { get; }
        PackageThermalStatus PackageThermalStatus { get; }
        RaplPowerUnit RaplPowerUnit { get; }
        uint PlatformEnergyCounter { get; }
        uint Pp0EnergyStatus { get; }
        uint Pp1EnergyStatus { get; }
        uint PkgEnergyStatus { get; }
        CorePerfLimitReasons CorePerfLimitReasons { get; }
        PackagePowerLimit PkgPowerLimit { get; }
        VrCurrentConfig VrCurrentConfig { get; }
    }
}
