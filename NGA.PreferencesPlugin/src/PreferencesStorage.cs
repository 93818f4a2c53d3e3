/*
 * Maps the four preference operations one-for-one onto IStorageWrapper calls, writing a trace
 * entry for each before delegating. Keys arrive already built by the plugin, and no key or value
 * is altered here.
 */
using System;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using NGA.Storage;

namespace NGA.PreferencesPlugin
{
    internal interface IPreferencesStorage
    {
        Task SetPreferenceAsync(string preferenceKey, string preferenceData);
        Task<string> GetPreferenceAsync(string preferenceKey);
        Task DeletePreferenceAsync(string preferenceKey);
        Task<bool> PreferenceExistsAsync(string preferenceKey);

    }

    internal class PreferencesStorage : IPreferencesStorage
    {
        private readonly ILog _log;
        private readonly IStorageWrapper _storageWrapper;

        /// <summary>
        /// Rejects a null logger or wrapper at construction, so later calls can use both without
        /// further checks.
        /// </summary>
        public PreferencesStorage(ILog log, IStorageWrapper storageWrapper)
        {
            Microsoft.Requires.NotNull(log, nameof(log));
            Microsoft.Requires.NotNull(storageWrapper, nameof(storageWrapper));
            _log = log;
            _storageWrapper = storageWrapper;
        }

        public async Task SetPreferenceAsync(string preferenceKey, string preferenceData)
        {
            _log.Trace($"{nameof(PreferencesStorage)}.{nameof(SetPreferenceAsync)} {preferenceKey} {preferenceData}");
            await _storageWrapper.SetAsync(preferenceKey, preferenceData);
        }

        public async Task<string> GetPreferenceAsync(string preferenceKey)
        {
            _log.Trace($"{nameof(PreferencesStorage)}.{nameof(GetPreferenceAsync)} {preferenceKey}");
            // Reads the value back as a string, matching the string data written by
            // SetPreferenceAsync.
            return await _storageWrapper.GetAsync<string>(preferenceKey);
        }

        public async Task DeletePreferenceAsync(string preferenceKey)
        {
            _log.Trace($"{nameof(PreferencesStorage)}.{nameof(DeletePreferenceAsync)} {preferenceKey}");
            // RemoveAsync is called with true as its second argument for every delete.
            await _storageWrapper.RemoveAsync(preferenceKey, true);
        }

        public async Task<bool> PreferenceExistsAsync(string preferenceKey)
        {
            _log.Trace($"{nameof(PreferencesStorage)}.{nameof(PreferenceExistsAsync)} {preferenceKey}");
            // Existence is answered by the wrapper's key check, without reading the stored value.
            return await _storageWrapper.KeyExistsAsync(preferenceKey);
        }
    }
}
