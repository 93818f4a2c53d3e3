using System;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    /// Interface for accessing database plugin configuration
    /// </summary>
    public interface IDataManagement
    {
        /// <summary>
        /// Gets configured retention period for stored data.
        /// </summary>
        /// <returns>Task containing TimeSpan of retention period for storing backup data.</returns>
        ValueTask<TimeSpan> GetRetentionDurationAsync();
    }
}
