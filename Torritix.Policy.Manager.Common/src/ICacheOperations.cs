/*
 * Contract for reading and saving string-keyed dictionaries of ConfigurationInfo and ChildInfo
 * asynchronously, with cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Common
{
    public interface ICacheOperations
    {
        Task<Dictionary<string, ConfigurationInfo>> ReadConfigInfoAsync(CancellationToken cancellationToken);
        Task<Dictionary<string, ChildInfo>> ReadChildInfoAsync(CancellationToken cancellationToken);

        Task SaveConfigInfoAsync(Dictionary<string, ConfigurationInfo> configInfos, CancellationToken cancellationToken);
        Task SaveChildInfoAsync(Dictionary<string, ChildInfo> childInfos, CancellationToken cancellationToken);
    }
}
