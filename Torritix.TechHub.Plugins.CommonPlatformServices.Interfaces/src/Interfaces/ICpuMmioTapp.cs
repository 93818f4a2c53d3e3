/*
 * Exposes CPU MMIO registers. Because it extends ITappMarker, it can be obtained through GetTapp,
 * and IDataRetrieverMethodsSet holds one as CpuMmioTappCaller.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ICpuMmioTapp : ITappMarker
    {
        ThermalStatus ThermalStatusGT { get; }
        TemperatureTarget TemperatureTarget { get; }
        uint PrimaryPlane0Temperature { get; }
        PackagePowerLimit PackagePowerLimit { get; }
        ConfigurableTDPLevel ConfigurableTDPLevel1 { get; }
        ConfigurableTDPLevel ConfigurableTDPLevel2 { get; }
    }
}
