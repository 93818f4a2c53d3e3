/*
 * Contract returning built-in display details for a power state the caller already knows.
 */
using System.Collections.Generic;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    public interface IBuiltInDisplayInfoRetriever
    {
        List<BuiltInDisplayInfoEx> GetBuiltInDisplayInfo(PowerStatus knownState);
    }
}
