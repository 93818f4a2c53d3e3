/*
 * Fetches offloaded records under a mount point into a dictionary keyed by string. One overload
 * takes a bool for deletion after reading, and the other takes sub-key names instead.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IEspBiosTelemetry
    {
        Dictionary<string, EspOffloadedTelemetry> FetchOffloadRecordsFromEsp(string mountUnder, bool deletionAfterReading);
        Dictionary<string, EspOffloadedTelemetry> FetchOffloadRecordsFromEsp(string mountUnder, string determinedBySubKey, string subKeyDeleteAfterReading);
    }
}
