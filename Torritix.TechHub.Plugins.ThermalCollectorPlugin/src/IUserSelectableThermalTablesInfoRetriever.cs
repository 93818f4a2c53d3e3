/*
 * Exposes one query for the current thermal mode, returned as a list of collection items.
 */
namespace Torritix.TechHub.Plugins;

using System.Collections.Generic;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;

public interface IUserSelectableThermalTablesInfoRetriever
{
    List<CollectionDatatypeItem<UserSelectableThermalTablesInfo>> GetCurrentThermalMode();
}
