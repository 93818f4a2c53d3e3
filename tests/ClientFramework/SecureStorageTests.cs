using Torritix.Client.Framework.Plugin.SecureStorage;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.ClientFramework;

public class SecureStorageTests
{
    [Fact]
    public async Task StorageWhoseDatabaseCannotBeSecuredRefusesEveryStoreCall()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Client.Framework.Plugin.SecureStorage.dll"]);
        var storage = agent.FindPluginByType<ISecureDataStorageAsync>();
        agent.StopThread();

        // The database folder is secured with Windows ACLs, which this machine lacks.
        Assert.IsType<SecureDataStoragePlugin>(storage);
        await Assert.ThrowsAsync<SecureStorageNotInitializedException>(() => storage.StoreExistsAsync("store", null));
    }
}
