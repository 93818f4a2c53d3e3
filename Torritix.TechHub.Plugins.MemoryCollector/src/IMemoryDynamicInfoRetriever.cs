/*
 * Contracts for reading changing memory counters with a timestamp and fixed installed-memory
 * details.
 */
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins;

public interface IMemoryDynamicInfoRetriever
{
    void Init();
    (MemoryDynamicInfo info, DateTimeOffset ct) GetMemoryDynamicInfo();
}

public interface IMemoryStaticInfoRetriever
{
    MemoryStaticInfoEx? GetMemoryStaticInfo();
}
