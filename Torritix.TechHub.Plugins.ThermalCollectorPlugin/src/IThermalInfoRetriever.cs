/*
 * Defines two queries, one for current thermal info and one for static thermal info, each
 * returning a list of collection items.
 */
namespace Torritix.TechHub.Plugins;

using System.Collections.Generic;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;

public interface IThermalInfoRetriever
{
    List<CollectionDatatypeItem<ThermalInfo>> GetAllThermalInfo();
    List<CollectionDatatypeItem<ThermalStaticInfo>> GetAllThermalStaticInfo();
}
