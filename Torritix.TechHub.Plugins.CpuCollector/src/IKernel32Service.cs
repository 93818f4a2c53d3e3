/*
 * Abstracts the kernel32 check of whether a processor feature is present.
 */
using PInvoke;

namespace Torritix.TechHub.Plugins;

public interface IKernel32Service {
    public bool IsProcessorFeaturePresent(Kernel32.ProcessorFeature feature);
}
