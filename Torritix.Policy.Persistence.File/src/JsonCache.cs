using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.Policy.Manager.Common;

namespace Torritix.Policy.Persistence.File
{
    /// <summary>
    /// Allows to read and save Policy manager cache information from/to a file on disk.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class JsonCache : ICacheOperations
    {
        // These values should not be changed since it allows to unprotect file created with older builds
        private readonly ILog _Log;
        private readonly string _CacheDirectory;
        private readonly IDictionaryDeserializer _DictionaryDeserializer;
        private readonly IDictionarySerializer _DictionarySerializer;
        /// <summary>
        /// This value is mixed into every protected file, so changing it makes cache files written
        /// with the old value unreadable.
        /// </summary>
        private readonly byte[] _Entropy = Encoding.UTF8.GetBytes("<DPAPI-ENTROPY-PLACEHOLDER>");
        private const string CONFIG_INFO_FILENAME = "ConfigInfoCache.dat";
        private const string CHILD_INFO_FILENAME = "ChildInfoCache.dat";
        private string _configInfoFullPath;
        private string _childInfoFullPath;

        /// <summary>
        /// Constructor for the JsonCache file cache backend.
        /// </summary>
        /// <param name="cacheDirectory">The directory where we will save the information</param>
        /// <param name="log">The log to use for logging.</param>
        public JsonCache(string cacheDirectory, ILog log)
        {
            if (string.IsNullOrWhiteSpace(cacheDirectory))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(cacheDirectory));
            }

            _Log = log;
            _CacheDirectory = cacheDirectory;
            // Both helpers share one entropy array, which keeps files written by the serializer
            // readable by the deserializer.
            _DictionaryDeserializer = new DictionaryDeserializer(_Entropy, log);
            _DictionarySerializer = new DictionarySerializer(_Entropy, log);

            _configInfoFullPath = System.IO.Path.Combine(_CacheDirectory, CONFIG_INFO_FILENAME);
            // The paths are checked at construction so that a redirected cache folder fails early
            // with RedirectionDetectionException.
            CheckCacheFileForRedirection(_configInfoFullPath);

            _childInfoFullPath = System.IO.Path.Combine(_CacheDirectory, CHILD_INFO_FILENAME);
            CheckCacheFileForRedirection(_childInfoFullPath);
        }

        /// <summary>
        /// Checks a path for redirections and throws if one is detected.
        /// </summary>
        /// <param name="fileName">the path.</param>
        private void CheckCacheFileForRedirection(string fileName)
        {
            var option = RedirectionCheckOption.RemovablesAndRemoteRedirection;

            // Any return code other than ERROR_SUCCESS, including a check that could not complete,
            // is treated as a redirection and blocks access.
            var ret = PathHelper.CheckPathRedirection(fileName, null, option);
            if (PathRedirectionReturn.ERROR_SUCCESS != ret)
            {
                var detectionError = $"Redirection detected along the path {fileName}. Received the following return code: {ret}.";
                _Log?.Error($"JsonCache - {detectionError}");
                throw new RedirectionDetectionException(detectionError);
            }
        }

        /// <summary>
        /// Loads the Configuration cache from file.
        /// </summary>
        /// <param name="cancellationToken">Used to cancel the operation.</param>
        public async Task<Dictionary<string, ConfigurationInfo>> ReadConfigInfoAsync(CancellationToken cancellationToken)
        {
            // The check is repeated on every read and save because the path may be redirected
            // after construction; it runs outside the try block, so this method's error log does
            // not record it.
            CheckCacheFileForRedirection(_configInfoFullPath);
            try
            {
                _Log?.Debug("ReadConfigInfoAsync - Reading config info from file: " + _configInfoFullPath);
                return await _DictionaryDeserializer.LoadFromFileAsync<string, ConfigurationInfo>(_configInfoFullPath, cancellationToken);
            }
            catch (FileNotFoundException)
            {
                _Log?.Trace("ReadConfigInfoAsync - Cached File not found. Creating new cache.");
                return new Dictionary<string, ConfigurationInfo>();
            }
            catch (Exception ex)
            {
                _Log?.Error("ReadConfigInfoAsync - An error occurred while reading from json cache file: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Loads the Child cache from file.
        /// </summary>
        /// <param name="cancellationToken">Used to cancel the operation.</param>
        public async Task<Dictionary<string, ChildInfo>> ReadChildInfoAsync(CancellationToken cancellationToken)
        {
            CheckCacheFileForRedirection(_childInfoFullPath);
            try
            {
                _Log?.Debug("ReadChildInfoAsync - Reading child info from file: " + _childInfoFullPath);
                return await _DictionaryDeserializer.LoadFromFileAsync<string, ChildInfo>(_childInfoFullPath, cancellationToken);
            }
            catch (FileNotFoundException)
            {
                return new Dictionary<string, ChildInfo>();
            }
            catch (Exception ex)
            {
                _Log?.Error("ReadChildInfoAsync - An error occurred while reading from json cache file: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Saves the Configuration info to file.
        /// </summary>
        /// <param name="configInfos">
        ///     Contains the latest Configuration info.
        ///     Any entries within the cache that does not exist within this object will be removed.
        /// </param>
        /// <param name="cancellationToken">Used to observe a cancellation request made by the caller.</param>
        public async Task SaveConfigInfoAsync(Dictionary<string, ConfigurationInfo> configInfos, CancellationToken cancellationToken)
        {
            // Saving passes a null dictionary on to the serializer, which throws
            // ArgumentNullException.
            CheckCacheFileForRedirection(_configInfoFullPath);
            try
            {
                _Log?.Debug("SaveConfigInfoAsync - Saving config info to file: " + _configInfoFullPath);

                // The file is rewritten in full, so entries missing from configInfos are dropped
                // from the cache.
                await _DictionarySerializer.SaveToFileAsync(configInfos, _configInfoFullPath, cancellationToken);
            }
            catch (Exception ex)
            {
                _Log?.Error("SaveConfigInfoAsync - An error occurred while saving to json cache file: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Saves the information in the child cache to file.
        /// </summary>
        /// <param name="childInfos">
        ///     Contains the latest child cache info.
        ///     Any entries within the cache that does not exist within this information will be removed.
        /// </param>
        /// <param name="cancellationToken">Used to observe a cancellation request made by the caller.</param>
        public async Task SaveChildInfoAsync(Dictionary<string, ChildInfo> childInfos, CancellationToken cancellationToken)
        {
            CheckCacheFileForRedirection(_childInfoFullPath);
            try
            {
                _Log?.Debug("SaveChildInfoAsync - Saving child info to file: " + _childInfoFullPath);
                await _DictionarySerializer.SaveToFileAsync(childInfos, _childInfoFullPath, cancellationToken);
            }
            catch (Exception ex)
            {
                _Log?.Error("SaveChildInfoAsync - An error occurred while saving to json cache file: " + ex.Message);
                throw;
            }
        }
    }
}
