/*
 * Represents one processor through its list of ICore objects, a nullable MaxNonTurboFrequency and
 * a Refresh method.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ICpu
    {
        List<ICore> Cores { get; }
        uint? MaxNonTurboFrequency { get; }
        void Refresh();
    }
}
