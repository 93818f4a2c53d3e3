using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Defines what policy related actions are visible and available to an Adapter 
    /// </summary>
    public interface IPolicyCapability
    {
        /// <summary>
        /// Raised whenever any adapter's configuration changes.
        /// </summary>
        event EventHandler PolicyUpdated;
        
        Task<List<string>> GetChildKeysAsync(string parentPath, CancellationToken cancellationToken);
        Task<ConfigurationInfo> GetConfigValueAsync(string key, CancellationToken cancellationToken);
    }
}
