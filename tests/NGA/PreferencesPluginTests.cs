using NGA.Manager.Interfaces;
using NGA.PreferencesPlugin;
using NGA.Storage;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.NGA;

/// <summary>
/// 130 and 100: the preferences plugin over its storage wrapper, which keeps a user's preference under the user's
/// SID and the preference id, and the system's under the id alone, in the secure storage plugin.
/// </summary>
public class PreferencesPluginTests
{
    /// <summary>The secure storage plugin, as far as a look-up goes: its store holds nothing.</summary>
    private sealed class Storage : ISecureDataStorageAsync
    {
        public readonly List<string> Asked = new();

        public Task<bool> IsHardwareSecurityTypeAvailableAsync(HardwareSecurityType hwSecType) => Task.FromResult(false);
        public Task<bool> StoreExistsAsync(string storeName, Guid? productId) => Task.FromResult(true);
        public Task<SecureStoreContext> CreateStoreAsync(string storeName, Guid? productId, SecurityContext context) => throw new NotSupportedException();
        public Task<SecureStoreContext> OpenStoreAsync(string storeName, Guid? productId, SecurityContext context) => Task.FromResult(new SecureStoreContext(Guid.NewGuid()));
        public Task CloseStoreAsync(SecureStoreContext storeContext) => Task.CompletedTask;
        public Task<bool> DataExistsAsync(SecureStoreContext storeContext, string dataName)
        {
            Asked.Add(dataName);
            return Task.FromResult(false);
        }

        public Task DeleteStoreAsync(SecureStoreContext storeContext) => throw new NotSupportedException();
        public Task SetDataAsync(SecureStoreContext storeContext, SecureDataInfo secureData) => throw new NotSupportedException();
        public Task<SecureDataInfo> GetDataAsync(SecureStoreContext storeContext, string dataName) => throw new NotSupportedException();
        public Task<IList<string>> GetDataNamesAsync(SecureStoreContext storeContext) => throw new NotSupportedException();
        public Task DeleteDataAsync(SecureStoreContext storeContext, string dataName) => throw new NotSupportedException();
    }

    private sealed class Parameters(ILog log, Func<ISecureDataStorageAsync> storage) : IPreferencePluginParameters
    {
        public ILog Log => log;
        public IStorageWrapper StorageWrapper { get; } = new StorageWrapper(log, storage, "Preferences", Guid.NewGuid());
        public IPreferencesStorage PreferencesStorage => new PreferencesStorage(log, StorageWrapper);
        public Func<ISecureDataStorageAsync> GetStoragePluginFunc => storage;
    }

    [Fact]
    public async Task UserAndSystemPreferencesAreLookedUpUnderTheirOwnKeysAndAMissingStorageIsAnError()
    {
        var (agent, _) = AgentRunner.Run(["NoPlugins.dll"]);
        try
        {
            var log = agent.CreateLogger("PrefsTests", typeof(PreferencesPluginTests));
            var storage = new Storage();
            var preferences = new PreferencesPlugin(agent, new Parameters(log, () => storage));
            var id = new Guid("E458696A-82E3-4904-9391-784483F0B17E");

            Assert.False(await preferences.UserPreferenceExistAsync("S-1-5-21-7", id));
            Assert.False(await preferences.SystemPreferenceExistAsync(id));
            Assert.Equal(["S-1-5-21-7_e458696a-82e3-4904-9391-784483f0b17e", "e458696a-82e3-4904-9391-784483f0b17e"], storage.Asked);

            // A blank SID is refused before the storage is asked; storage that is not there yet is the plugin's error.
            await Assert.ThrowsAsync<ArgumentException>(() => preferences.UserPreferenceExistAsync(" ", id));
            var missing = new PreferencesPlugin(agent, new Parameters(log, () => null));
            var e = await Assert.ThrowsAsync<PreferenceExistException>(() => missing.SystemPreferenceExistAsync(id));
            Assert.IsType<SecureStorageNotInitializedException>(e.InnerException);
        }
        finally
        {
            agent.StopThread();
        }
    }

    /// <summary>
    /// The storage wrapper's encoding of a stored value gives back its text unchanged, non-ASCII characters included.
    /// </summary>
    [Fact]
    public void AStoredValueKeepsItsNonAsciiCharacters()
    {
        const string value = "Zo\u00EB M\u00FCller, \u6771\u4EAC";
        Assert.Equal(value, StorageHelper.Decode<string>(StorageHelper.Encode(value)));
    }
}
