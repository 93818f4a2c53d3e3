using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IPrebootBiosIqSource
    {
        /// <summary>
        /// Returns one JSON string per event.
        /// </summary>
        List<string> GetEventsJson();

        /// <summary>
        /// Delete all Preboot BIOS IQ telemetry records.
        /// </summary>
        void DeleteAllRecords();
    }
}
