/*
 * Sends an MmioBuffer request and returns an MmioBuffer reply, with a flag for whether the EC MMIO
 * WMI instance is present.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IMmioCaller
    {
        bool IsEcMmioWmiInstancePresent { get; }
        MmioBuffer SendRequestBuffer(MmioBuffer inBuffer);
    }

}
