/*
 * Reports the processor's core types and a count of processors.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IProcessor
    {
        List<CoreType> GetCoreTypes();
        int GetNumberOfProcessors();
    }
}
