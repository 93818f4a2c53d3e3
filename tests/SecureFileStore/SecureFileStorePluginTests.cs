using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.Tests.DataManager;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.SecureFileStore;

/// <summary>
/// 209 in the data manager sub-agent: the secure file store keeps a copy of a file for its retention and hands a
/// client app a copy of it.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SecureFileStorePluginTests
{
    [Fact]
    public async Task SubAgentStartsTheStoreWhichKeepsAFileAndGivesItBack()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);
        Assert.Contains("Plugin Secure File Store Plugin (Torritix.TechHub.DataManager.SecureFileStorePlugin) constructed", subAgent.Log);
        Assert.Contains("Plugin Torritix.TechHub.DataManager.SecureFileStorePlugin started", subAgent.Log);
        var store = subAgent.Plugin<ISecureFileStorePlugin>();

        var source = Path.GetTempFileName();
        await File.WriteAllTextAsync(source, "{\"unit\":1}");
        var fileId = SecureFileId.New();
        await store.StoreFileAsync(fileId, source, TimeSpan.FromDays(30), default);
        File.Delete(source);

        Assert.True(await store.FileExistsAsync(fileId, default));
        var (fileName, content) = await store.RetrieveFileAsync(fileId, ClientAppId.New(), default);
        Assert.Equal("{\"unit\":1}", content);
        Assert.Equal(content, await File.ReadAllTextAsync(fileName));
        File.Delete(fileName);

        await store.RemoveFileAsync(fileId, default);
        Assert.False(await store.FileExistsAsync(fileId, default));
    }

    [Fact]
    public async Task AFileIsGoneOnceItsRetentionHasPassed()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);
        var store = subAgent.Plugin<ISecureFileStorePlugin>();
        var source = Path.GetTempFileName();
        var fileId = SecureFileId.New();
        await store.StoreFileAsync(fileId, source, TimeSpan.FromMilliseconds(500), default);
        File.Delete(source);
        Assert.True(await store.FileExistsAsync(fileId, default));

        await Task.Delay(600);
        await Assert.ThrowsAsync<FileNotFoundException>(() => store.RetrieveFileAsync(fileId, ClientAppId.New(), default));
        Assert.False(await store.FileExistsAsync(fileId, default));
        await Assert.ThrowsAsync<FileNotFoundException>(() => store.RemoveFileAsync(fileId, default));
    }
}
