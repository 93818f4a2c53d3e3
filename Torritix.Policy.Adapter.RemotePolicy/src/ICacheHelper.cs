using Torritix.Client.Framework.Common;

namespace Torritix.Policy.Adapter.RemotePolicy;

/// <summary>
/// Interface for helper to get cache folder.
/// </summary>
public interface ICacheHelper
{
    /// <summary>
    /// gets the cache folder path.
    /// </summary>
    /// <param name="agentConfig">agent configuration.</param>
    /// <returns>returns the cache folder path.</returns>
    string GetCacheFolder(IAgentConfig agentConfig);
}
