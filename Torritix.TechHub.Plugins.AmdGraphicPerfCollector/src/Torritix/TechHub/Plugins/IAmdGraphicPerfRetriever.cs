/*
 * Contract for a disposable retriever that returns lists of dynamic and static graphics info.
 */
using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins;

public interface IAmdGraphicPerfRetriever : IDisposable
{
    List<AmdGraphicDynamicInfoEx> GetDynamicInfo();

    List<AmdGraphicStaticInfoEx> GetStaticInfo();
}
