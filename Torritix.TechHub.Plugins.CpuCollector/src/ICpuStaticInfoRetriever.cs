using System.Collections.Generic;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Contract for gathering static processor data as collection items.
    /// </summary>
    public interface ICpuStaticInfoRetriever
    {
        /// <summary>
        /// Gets the information about the CPU
        /// </summary>
        /// <returns>The collected information about CPU.</returns>
        List<CollectionDatatypeItem<CpuStaticInfo>> GetCpuInformation();
    }
}
