/*
 * Fetches E3 data for a window and service tag; the plugin treats null as no data.
 */
using System;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    public interface IE3DataRetriever
    {
        EnergyEstimationEngineData GenerateE3DataFile(DateTime collectionStartTime, DateTime collectionEndTime, string serviceTag);
    }

}
