using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.DeviceManager;

public class PublicSecureStorageTests
{
    private sealed class Migration : IStoreMigrationInfo
    {
        public string StoreName => "DeviceManager";
        public string StoreId => Guid.NewGuid().ToString();
        public SecurityContext SourceSecurityContext { get; } = new(SecurityContextType.Local, EncryptionType.Aes, HardwareSecurityType.None);
        public SecurityContext TargetSecurityContext => null;
        public StoreMigrationStatus StoreMigrationStatus { get; set; }
    }

    [Fact]
    public async Task MigrationIntoADatabaseThatCannotBeSecuredIsRefusedBeforeTheSourceIsOpened()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Client.Framework.Plugin.PublicSecureStorage.dll"]);
        var storage = agent.FindPluginByType<IPublicSecureDataStorageAsync>();
        agent.StopThread();
        var source = Path.Combine(Path.GetTempPath(), "plaintext-" + Guid.NewGuid() + ".db");

        // The target database is secured with Windows ACLs, which this machine lacks; continuing past
        // stores that exist or are missing does not continue past that.
        await Assert.ThrowsAsync<SecureStorageNotInitializedException>(() => storage.MigrateStoresAsync(source, [new Migration()],
            BatchExceptionHandling.ContinueOnStoreAlreadyExists | BatchExceptionHandling.ContinueOnStoreNotFound, CancellationToken.None));
        Assert.False(File.Exists(source));
    }
}
