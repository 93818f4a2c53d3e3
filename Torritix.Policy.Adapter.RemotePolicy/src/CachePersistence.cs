using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Policy.Manager.Common;

namespace Torritix.Policy.Adapter.RemotePolicy
{
    /// <summary>
    /// Defines the CachePersistence class.
    /// </summary>
    public class CachePersistence : ICachePersistence
    {
        /// <summary>
        /// Defines the _Log.
        /// </summary>
        private readonly ILog _Log = null;

        /// <summary>
        /// Defines the _CacheOperations.
        /// </summary>
        private readonly ICacheOperations _CacheOperations;

        /// <summary>
        /// Initializes a new instance of the <see cref="CachePersistence"/> class.
        /// </summary>
        /// <param name="cacheOperations">The cacheOperations<see cref="ICacheOperations"/>.</param>
        /// <param name="log">The log<see cref="ILog"/>.</param>
        public CachePersistence(ICacheOperations cacheOperations, ILog log)
        {
            // The log may be null; only the operations object is required.
            _Log = log;
            _CacheOperations = cacheOperations ?? throw new ArgumentNullException(nameof(cacheOperations));
        }

        /// <summary>
        /// Does Async ReadConfigInfo operation.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>Loaded data <see cref="Task{Dictionary{string, ConfigurationInfo}}"/>.</returns>
        public async Task<Dictionary<string, ConfigurationInfo>> ReadConfigInfoAsync(CancellationToken cancellationToken)
        {
            // Read errors are logged with only the message and then rethrown with the original
            // stack. Cancellation goes through here too and is logged as an error.
            try
            {
                Dictionary<string, ConfigurationInfo> configInfo = await _CacheOperations.ReadConfigInfoAsync(cancellationToken);
                return configInfo;
            }
            catch (Exception ex)
            {
                _Log?.Error("CachePersistence - An error occurred while reading config info from persistent cache: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Does Async ReadChildInfo operation.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>Loaded data <see cref="Task{Dictionary{string, ChildInfo}}"/>.</returns>
        public async Task<Dictionary<string, ChildInfo>> ReadChildInfoAsync(CancellationToken cancellationToken)
        {
            // This follows the same log-and-rethrow rule as the config read; the caller decides
            // what a failure means.
            try
            {
                Dictionary<string, ChildInfo> childInfo = await _CacheOperations.ReadChildInfoAsync(cancellationToken);
                return childInfo;
            }
            catch (Exception ex)
            {
                _Log?.Error("CachePersistence - An error occurred while reading child info from persistent cache: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Saves ConfigInfo in the cache.
        /// </summary>
        /// <param name="configInfos">The configInfos<see cref="Dictionary{string, ConfigurationInfo}"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>Task.</returns>
        public async Task SaveConfigInfoAsync(Dictionary<string, ConfigurationInfo> configInfos, CancellationToken cancellationToken)
        {
            // Save failures propagate, so the caller's IsModified reset does not happen when a
            // write fails.
            try
            {
                await _CacheOperations.SaveConfigInfoAsync(configInfos, cancellationToken);
            }
            catch (Exception ex)
            {
                _Log?.Error("CachePersistence - An error occurred while saving config info to persistent cache: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Saves ChildInfo in the cache.
        /// </summary>
        /// <param name="childInfos">The childInfos<see cref="Dictionary{string, ChildInfo}"/>.</param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/>.</param>
        /// <returns>Task.</returns>
        public async Task SaveChildInfoAsync(Dictionary<string, ChildInfo> childInfos, CancellationToken cancellationToken)
        {
            // The dictionary is passed as it is. The caller holds the child-info semaphore during
            // this call, so the collection does not change while it is being written.
            try
            {
                await _CacheOperations.SaveChildInfoAsync(childInfos, cancellationToken);
            }
            catch (Exception ex)
            {
                _Log?.Error("CachePersistence - An error occurred while saving child info to persistent cache: " + ex.Message);
                throw;
            }
        }
    }
}
