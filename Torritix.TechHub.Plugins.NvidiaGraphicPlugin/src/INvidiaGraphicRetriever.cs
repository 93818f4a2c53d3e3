using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Reads the graphics adapters of the one vendor: their live readings and their fixed details. Both give
    /// null when no adapter can be enumerated.
    /// </summary>
    public interface INvidiaGraphicRetriever
    {
        List<NvidiaGraphicDynamicInfoEx> GetGraphicDynamicInfo();

        List<NvidiaGraphicStaticInfoEx> GetGraphicStaticInfo();
    }
}
