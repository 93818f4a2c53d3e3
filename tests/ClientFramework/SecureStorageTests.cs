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

    [Fact]
    public void ContextSharingTheLockLeavesItHeldByTheFirstContextWhenDisposed()
    {
        var assembly = typeof(SecureDataStoragePlugin).Assembly;
        var contextType = assembly.GetType("Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage.SqLiteContext")!;
        var lockType = assembly.GetType("Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage.LockContext")!;
        var dbLock = new object();
        var context = (IDisposable)Activator.CreateInstance(contextType, "Data Source=:memory:", Activator.CreateInstance(lockType, dbLock), null, null, true)!;

        var sharing = (IDisposable)contextType.GetMethod("GetSafeConnectionSharingContext")!.Invoke(context, ["Data Source=:memory:", null])!;
        sharing.Dispose();

        // The first context is not disposed yet, so another thread still cannot take the lock.
        var taken = false;
        var other = new Thread(() => taken = Monitor.TryEnter(dbLock));
        other.Start();
        other.Join();
        Assert.False(taken);
        context.Dispose();
    }
}
