/*
 * Contract for collecting cable records and installed-item statuses from the platform.
 */
using Torritix.TechHub.Datatypes;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins;

public interface ICableInfoRetriever
{
    List<CableInfoEx> GetAllCableInfo();

    List<InstalledItemStatus> GetInstalledItemStatus();
}
