/*
 * Declares one method that returns startup setting entries as an IEnumerable of
 * StartupSettingInfoEx. Implementations may return either a filled collection or a deferred
 * sequence.
 */
namespace Torritix.TechHub.Plugins
{
    using System.Collections.Generic;
    using System.Management;
    using Torritix.Client.Framework.Common;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

    /// <summary>
    /// IStartupSettingRetriever.
    /// </summary>
    public interface IStartupSettingRetriever
    {
        IEnumerable<StartupSettingInfoEx> GetAllStartupSettingInfo();
    }
}
