using Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Tests.DeviceManager;

public class SecureStorageHelperTests
{
    private static readonly Uri Server = new("https://devicesvcs.example");

    /// <summary>The secure storage plugin, as far as the helper's calls go; it holds no values.</summary>
    private sealed class Storage(bool storeExists) : ISecureDataStorageAsync
    {
        public readonly List<string> Asked = new();
        public int Created, Opened, Closed;

        public Task<bool> IsHardwareSecurityTypeAvailableAsync(HardwareSecurityType hwSecType) => Task.FromResult(false);
        public Task<bool> StoreExistsAsync(string storeName, Guid? productId) => Task.FromResult(storeExists);
        public Task<SecureStoreContext> CreateStoreAsync(string storeName, Guid? productId, SecurityContext context)
        {
            Created++;
            return OpenStoreAsync(storeName, productId, context);
        }

        public Task<SecureStoreContext> OpenStoreAsync(string storeName, Guid? productId, SecurityContext context)
        {
            Opened++;
            return Task.FromResult(new SecureStoreContext(Guid.NewGuid()));
        }

        public Task CloseStoreAsync(SecureStoreContext storeContext)
        {
            Closed++;
            return Task.CompletedTask;
        }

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

    [Fact]
    public void RegistrationThatCannotBeProtectedFailsAtItsFirstValueAsTheRegistrationReadsIt()
    {
        var storage = new Storage(storeExists: false);
        var helper = new SecureStorageHelper(storage, null, null);

        // Every stored value is DPAPI-protected at machine scope, which this machine lacks.
        var e = Assert.Throws<AggregateException>(() => helper.Store(Server, "TORRITIX", null, Guid.NewGuid(), "tenant",
            null, null, null, DeviceValidations.None, null, null, null, null, null, null, TimeSpan.Zero).Result);

        // DeviceRegistrationBase.StoreRegistrationResponse reports a local storage error, with this
        // sub-error, only for a RegistrationStoreException at exactly this depth.
        var stored = Assert.IsType<RegistrationStoreException>(Assert.IsType<AggregateException>(e.InnerException).InnerException);
        Assert.Equal(1, stored.SubError);
        Assert.IsType<PlatformNotSupportedException>(stored.InnerException);
        Assert.Equal((1, 1, 1), (storage.Created, storage.Opened, storage.Closed));
    }

    [Fact]
    public async Task DeviceNeverRegisteredLoadsAsUnregistered()
    {
        var none = new Storage(storeExists: false);
        var helper = new SecureStorageHelper(none, null, null);
        Assert.Equal(Guid.Empty, await helper.LoadAgentId(Server, "TORRITIX"));
        Assert.Null(await helper.LoadIdentityCertificate(Server, "TORRITIX"));
        Assert.Null(await helper.LoadTenantCertificate(Server, "TORRITIX"));
        Assert.Null(await helper.LoadTenantPrivateKey(Server, "TORRITIX"));
        Assert.Equal(DeviceValidations.None, await helper.LoadDeviceValidations(Server, "TORRITIX"));
        Assert.Equal(TimeSpan.Zero, await helper.LoadServerDateTimeOffset(Server, "TORRITIX"));
        Assert.Equal(0, none.Created + none.Opened);

        // With the store but not the values: each value is asked for under the name of its server,
        // tenant and own name (the names that registrations already stored on devices carry).
        var empty = new Storage(storeExists: true);
        helper = new SecureStorageHelper(empty, null, null);
        Assert.Equal(Guid.Empty, await helper.LoadAgentId(Server, "TORRITIX"));
        Assert.Null(await helper.LoadTenantId(Server, "TORRITIX"));
        Assert.Equal(Guid.Empty, await helper.LoadAgentId(Server, "other tenant"));
        Assert.Equal("{0c0e544e-9818-5f23-b462-902a9f71118e}", empty.Asked[0]);
        Assert.Equal("{9ac91aef-2030-56b0-a5f1-bb3503e60fd1}", empty.Asked[1]);
        Assert.NotEqual(empty.Asked[0], empty.Asked[2]);
        Assert.Equal((0, 3, 3), (empty.Created, empty.Opened, empty.Closed));
    }
}
