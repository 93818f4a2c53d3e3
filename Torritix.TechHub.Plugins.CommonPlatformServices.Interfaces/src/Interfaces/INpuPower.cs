/*
 * Returns NPU energy as a double?, so callers must handle null.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface INpuPower
    {
        double? GetEnergy();
    }
}
