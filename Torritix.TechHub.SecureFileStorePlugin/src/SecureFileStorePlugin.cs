using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Newtonsoft.Json;
using SecureFileStorePluginInformation = Torritix.TechHub.Common.PluginInformation.DataManager.SecureFileStorePlugin;

namespace Torritix.TechHub.DataManager;

/// <summary>
/// Secure file store of the data manager sub-agent: it keeps a copy of each file that it is given,
/// under the secure store folder, until the file is removed or its retention has passed, and hands
/// a client a copy of a file that it keeps.
/// </summary>
[DtpPlugin(SecureFileStorePluginInformation.Id, Name, Description)]
[DtpPublisher]
[PublishedInterface(typeof(ISecureFileStorePlugin))]
public sealed class SecureFileStorePlugin : IAgentPlugin, ISecureFileStorePlugin
{
    private const string Name = "Secure File Store Plugin";
    private const string LogId = "SecureFileStore";
    private const string Description = "This lives in the Data Manager sub-agent and exposes the Secure File Store functionality.";

    private readonly IDtpLog _log;
    private readonly DebugEx _debugEx;
    private readonly InitializationNotificationSupport _notificationSupport;
    private readonly SemaphoreSlim _storeLock = new(1, 1);
    private readonly string _storePath = KnownFolders.SecureStore;
    private readonly string _tempPath = KnownFolders.SecureTemp;
    private bool _storeCreated;

    /// <summary>
    /// Initializes a new instance of the SecureFileStorePlugin implementation.
    /// </summary>
    public SecureFileStorePlugin(IAgent agent)
    {
        _log = DtpLog.Create(LogId);
        _debugEx = new DebugEx(_log);

        _notificationSupport = new InitializationNotificationSupport(this, _log, new[] { new InitializationNotificationCondition("SecureStore created", () => _storeCreated) }, Timeout.InfiniteTimeSpan);
        _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);
    }

    /// <summary>
    /// Keep a copy of the file at <paramref name="path"/> under <paramref name="fileId"/> for <paramref name="retention"/>;
    /// a file already kept under that id is replaced.
    /// </summary>
    public async Task StoreFileAsync(SecureFileId fileId, string path, TimeSpan retention, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await _storeLock.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            // The copy is written before its entry, so an entry always names a whole copy.
            File.Copy(path, ContentPath(fileId), true);
            var entry = new SecureFileEntry(Path.GetFileName(path), DateTimeOffset.UtcNow + retention);
            await File.WriteAllTextAsync(EntryPath(fileId), JsonConvert.SerializeObject(entry), ct).ConfigureAwait(false);
            _log.Debug($"Secure file {fileId} stored until {entry.Expires:o}");
        }
        finally
        {
            _storeLock.Release();
        }
    }

    /// <summary>
    /// Give <paramref name="appId"/> a copy of the file kept under <paramref name="fileId"/>: the full name of the
    /// copy, in the secure temp folder, and its content.
    /// </summary>
    /// <exception cref="FileNotFoundException">No file is kept under the id, or its retention has passed.</exception>
    public async Task<(string fileName, string content)> RetrieveFileAsync(SecureFileId fileId, ClientAppId appId, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await _storeLock.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            var entry = await ReadEntryAsync(fileId, ct).ConfigureAwait(false) ?? throw NotFound(fileId);
            Directory.CreateDirectory(_tempPath);
            var copy = Path.Combine(_tempPath, $"{fileId}-{entry.FileName}");
            File.Copy(ContentPath(fileId), copy, true);
            _log.Debug($"Secure file {fileId} retrieved for {appId}");
            return (copy, await File.ReadAllTextAsync(copy, ct).ConfigureAwait(false));
        }
        finally
        {
            _storeLock.Release();
        }
    }

    /// <summary>
    /// Remove the file kept under <paramref name="fileId"/>.
    /// </summary>
    /// <exception cref="FileNotFoundException">No file is kept under the id, or its retention has passed.</exception>
    public async Task RemoveFileAsync(SecureFileId fileId, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await _storeLock.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            _ = await ReadEntryAsync(fileId, ct).ConfigureAwait(false) ?? throw NotFound(fileId);
            Delete(fileId);
            _log.Debug($"Secure file {fileId} removed");
        }
        finally
        {
            _storeLock.Release();
        }
    }

    /// <summary>
    /// Whether a file is kept under <paramref name="fileId"/> within its retention.
    /// </summary>
    public async Task<bool> FileExistsAsync(SecureFileId fileId, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await _storeLock.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            return await ReadEntryAsync(fileId, ct).ConfigureAwait(false) != null;
        }
        finally
        {
            _storeLock.Release();
        }
    }

    /// <summary>
    /// Called by the framework for the agent plugin to provide plugin information to the calling framework routines.
    /// </summary>
    public AgentPluginInfo GetAgentPluginInfo() =>
        new()
        {
            PluginName = Name,
            PluginGuid = SecureFileStorePluginInformation.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };

    /// <summary>
    /// Called by the framework to start the plugin: the store folder is created and the files whose retention has
    /// passed are removed.
    /// </summary>
    public void OnStartPlugin()
    {
        using var entryExit = _debugEx.TraceEntryAndExit();
        try
        {
            Directory.CreateDirectory(_storePath);
            foreach (var entryPath in Directory.GetFiles(_storePath, "*.json"))
            {
                _ = ReadEntryAsync(new SecureFileId(Path.GetFileNameWithoutExtension(entryPath)), CancellationToken.None).GetAwaiter().GetResult();
            }

            _storeCreated = true;
            _notificationSupport.SignalInitialization();
        }
        catch (Exception ex)
        {
            string message = "Failed to open the Secure File Store.";
            _log.Error(message).Debug(ex, message);
            throw new UnavailablePluginDependencyException(message, ex);
        }
    }

    /// <summary>
    /// Called by the framework to stop the plugin; the files stay for the next start.
    /// </summary>
    public void OnStopPlugin()
    {
        using var entryExit = _debugEx.TraceEntryAndExit();
    }

    /// <summary>
    /// Request to receive notification about initialization of this publisher.
    /// </summary>
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <summary>
    /// Request the current initialization state of this publisher.
    /// </summary>
    public ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
        _notificationSupport.GetCurrentInitializationStateAsync();

    /// <summary>
    /// The entry of the file kept under <paramref name="fileId"/>, or null where there is none; a file whose
    /// retention has passed is removed, and there is none.
    /// </summary>
    private async Task<SecureFileEntry?> ReadEntryAsync(SecureFileId fileId, CancellationToken ct)
    {
        var entryPath = EntryPath(fileId);
        if (!File.Exists(entryPath))
        {
            return null;
        }

        var entry = JsonConvert.DeserializeObject<SecureFileEntry>(await File.ReadAllTextAsync(entryPath, ct).ConfigureAwait(false));
        if (entry != null && entry.Expires > DateTimeOffset.UtcNow)
        {
            return entry;
        }

        Delete(fileId);
        _log.Debug($"Secure file {fileId} removed: its retention has passed");
        return null;
    }

    private void Delete(SecureFileId fileId)
    {
        File.Delete(EntryPath(fileId));
        File.Delete(ContentPath(fileId));
    }

    private string EntryPath(SecureFileId fileId) => Path.Combine(_storePath, $"{fileId}.json");

    private string ContentPath(SecureFileId fileId) => Path.Combine(_storePath, $"{fileId}.file");

    private static FileNotFoundException NotFound(SecureFileId fileId) => new($"No secure file is kept under {fileId}.");

    /// <summary>
    /// What is kept beside a file: the name it was given under, and when its retention passes.
    /// </summary>
    private sealed record SecureFileEntry(string FileName, DateTimeOffset Expires);
}
