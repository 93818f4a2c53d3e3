/*
 * Groups the NPU power and performance readers, one property each.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface INpu
    {
        INpuPower Power { get; }
        INpuPerformance Performance { get; }
    }
}
