/*
 * Implemented by SystemRestorePointRetriever, which returns null when its WMI query or parsing
 * throws.
 */
namespace Torritix.TechHub.Plugins
{
    using System.Collections.Generic;

    /// <summary>
    /// ISystemRestorePointRetriever.
    /// </summary>
    public interface ISystemRestorePointRetriever
    {
        IEnumerable<SystemRestorePointInfoEx> GetAllSystemRestorePointInfo();
    }
}
