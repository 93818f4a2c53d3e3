/*
 * Declares the four per-type BIOS log queries; BiosLogRetriever answers each with BiosLogEx
 * records not older than lastCheckTime.
 */
using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
    public interface IBiosLogRetriever
    {
        public List<BiosLogEx> GetPowerData(DateTime lastCheckTime);

        public List<BiosLogEx> GetProgressData(DateTime lastCheckTime);

        public List<BiosLogEx> GetThermalData(DateTime lastCheckTime);

        public List<BiosLogEx> GetBiosLedData(DateTime lastCheckTime);
    }
}
