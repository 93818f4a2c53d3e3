using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Policy.Manager.Common;

namespace Torritix.Policy.Adapter.RemotePolicy;

/// <summary>
/// Configuration cache interface which caches the configuration and child info.
/// </summary>
public interface IConfigurationCache
{
    /// <summary>
    /// Gets a value indicating whether the cache is initialized or not.
    /// </summary>
    bool Initialized { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the cache is modified or not.
    /// </summary>
    bool IsModified { get; set; }

    /// <summary>
    /// Checks whether the path exists in the cache or not.
    /// </summary>
    /// <param name="path">path to be checked.</param>
    /// <returns>true or false.</returns>
    bool DoesPathExist(string path);

    /// <summary>
    /// Gets the all child information keys.
    /// </summary>
    /// <returns>enumeration of all child information keys.</returns>
    IEnumerable<string> GetAllChildInfoKeys();

    /// <summary>
    /// Gets the children of the specified parent path.
    /// </summary>
    /// <param name="parentPath">parent path.</param>
    /// <returns>enumeration of all the children of the parent path.</returns>
    IEnumerable<string> GetChildren(string parentPath);

    /// <summary>
    /// Gets the configuration information keys.
    /// </summary>
    /// <returns>enumeration of all the configuration info keys.</returns>
    IEnumerable<string> GetConfigurationInfoKeys();

    /// <summary>
    /// Gets the configuration information.
    /// </summary>
    /// <param name="key">configuration key for which info is required.</param>
    /// <returns>configuration info.</returns>
    ConfigurationInfo GetConfigInfo(string key);

    /// <summary>
    /// Gets the child information.
    /// </summary>
    /// <param name="key">child info key.</param>
    /// <returns>returns the child info.</returns>
    ChildInfo GetChildInfo(string key);

    /// <summary>
    /// Adds the configuration information to the cache.
    /// </summary>
    /// <param name="key">configuration info key.</param>
    /// <param name="value">configuration info.</param>
    void AddConfigurationInfo(string key, ConfigurationInfo value);

    /// <summary>
    /// Adds the child information to the cache.
    /// </summary>
    /// <param name="key">child info key.</param>
    /// <param name="value">child information.</param>
    void AddChildInfo(string key, ChildInfo value);

    /// <summary>
    /// Loads the configuration cache from a persistent media if available.
    /// </summary>
    /// <param name="cancellationToken">cancellationToken to cancel the operation.</param>
    /// <returns>an await-able task.</returns>
    Task LoadFromPersistentMediaAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Saves the configuration cache in a persistent media in a asynchronous operation.
    /// </summary>
    /// <param name="cancellationToken">cancellationToken to cancel the operation.</param>
    /// <returns>an await-able task.</returns>
    Task SaveToPersistentMediaAsync(CancellationToken cancellationToken);
}
