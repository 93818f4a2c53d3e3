/*
 * Declares a contract that returns a list of static logical drive records.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins;

public interface ILogicalDriveStaticRetriever
{
    public List<LogicalDriveStaticEx> GetAllDrives();
}
