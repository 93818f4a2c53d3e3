using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Policy.Manager.Common;

namespace Torritix.Policy.Adapter.RemotePolicy;

/// <summary>
/// Interface for cache persistence.
/// </summary>
public interface ICachePersistence
{
    /// <summary>
    /// Reads the configuration information async.
    /// </summary>
    /// <param name="cancellationToken">thread cancellation token.</param>
    /// <returns>returns the dictionary of configuration info.</returns>
    Task<Dictionary<string, ConfigurationInfo>> ReadConfigInfoAsync(CancellationToken cancellationToken);

    /// <summary>
    ///  Reads the child information async.
    /// </summary>
    /// <param name="cancellationToken">thread cancellation token.</param>
    /// <returns>returns the dictionary of child info.</returns>
    Task<Dictionary<string, ChildInfo>> ReadChildInfoAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Saves the configuration information async.
    /// </summary>
    /// <param name="configInfo">configuration info dictionary.</param>
    /// <param name="cancellationToken">thread cancellation token.</param>
    /// <returns>returns the async task.</returns>
    Task SaveConfigInfoAsync(Dictionary<string, ConfigurationInfo> configInfo, CancellationToken cancellationToken);

    /// <summary>
    /// Saves the child information async.
    /// </summary>
    /// <param name="configInfo">child info dictionary.</param>
    /// <param name="cancellationToken">thread cancellation token.</param>
    /// <returns>returns the async task.</returns>
    Task SaveChildInfoAsync(Dictionary<string, ChildInfo> configInfo, CancellationToken cancellationToken);
}
