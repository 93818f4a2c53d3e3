/*
 * Returns the NPU's actual frequency as a double?, which may be null.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface INpuPerformance
    {
        double? GetActualFrequency();
    }
}
