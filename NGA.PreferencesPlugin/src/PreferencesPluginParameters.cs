/*
 * Builds the plugin's dependencies from the agent in a fixed order, because each one needs the one
 * before it: a logger, a lookup for the secure storage plugin, a storage wrapper named
 * "Preferences" over that lookup, and the preferences storage over the wrapper.
 */
using System;
using Torritix.Client.Framework.Common;

using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Storage;

namespace NGA.PreferencesPlugin
{
    internal interface IPreferencePluginParameters
    {
        ILog Log { get; }

        IPreferencesStorage PreferencesStorage { get; }

        IStorageWrapper StorageWrapper { get; }

        Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }
    }

    internal class PreferencesPluginParameters : IPreferencePluginParameters
    {
        private const string StorageName = "Preferences";

        public ILog Log { get; }

        public IPreferencesStorage PreferencesStorage { get; }

        public IStorageWrapper StorageWrapper { get; }

        public Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }

        public PreferencesPluginParameters(IAgent agent, string logId)
        {
            Log = agent.CreateLogger(logId, typeof(PreferencesPlugin));
            // The lambda runs the plugin search on every call; the as cast yields null if the
            // found plugin is not an ISecureDataStorageAsync.
            GetStoragePluginFunc = () => agent.PluginManager.FindPluginByType(typeof(ISecureDataStorageAsync)) as ISecureDataStorageAsync;
            StorageWrapper = new StorageWrapper(Log, GetStoragePluginFunc, StorageName, new Guid("{DE5950A5-060D-44C1-9621-EF3A45174905}"));
            PreferencesStorage=new PreferencesStorage(Log,StorageWrapper);
        }
    }
}
