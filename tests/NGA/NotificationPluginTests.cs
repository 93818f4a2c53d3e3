using System.Globalization;
using NGA.Manager.Interfaces;
using NGA.NotificationPlugin;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.NGA;

/// <summary>
/// 079: the notification plugin queues a plugin's notification for its user, hands it to that user's systray in the
/// user's language, and takes the user's answer back to the sending plugin. The secure storage refuses every write
/// off Windows (DPAPI), so its stores are kept in memory here.
/// </summary>
public class NotificationPluginTests
{
    private sealed class Stores : INotificationDetailStorage, IOperationHistoryStorage, ILastestResponseTypeStorage, IUserActionStorage, IOperationResultStorage
    {
        private readonly Dictionary<Guid, NotificationDetail> _details = new();
        private readonly Dictionary<Guid, OperationHistoryState> _histories = new();
        private readonly Dictionary<(string, Guid), LatestResponseType> _responses = new();
        private readonly Dictionary<(Guid, Guid), UserAction> _actions = new();

        Task INotificationDetailStorage.AddAsync(Guid id, NotificationDetail detail) => Task.FromResult(_details[id] = detail);
        Task INotificationDetailStorage.RemoveAsync(Guid id) => Task.FromResult(_details.Remove(id));
        Task<List<NotificationDetail>> INotificationDetailStorage.GetAllAsync() => Task.FromResult(_details.Values.ToList());
        Task IOperationHistoryStorage.AddAsync(Guid id, OperationHistoryState state) => Task.FromResult(_histories[id] = state);
        Task IOperationHistoryStorage.UpdateAsync(Guid id, OperationHistoryState state) => Task.FromResult(_histories[id] = state);
        Task IOperationHistoryStorage.RemoveAsync(Guid id) => Task.FromResult(_histories.Remove(id));
        Task<Dictionary<Guid, OperationHistoryState>> IOperationHistoryStorage.GetAllAsync() => Task.FromResult(_histories.ToDictionary());
        Task ILastestResponseTypeStorage.AddAsync(string sid, Guid id, LatestResponseType type) => Task.FromResult(_responses[(sid, id)] = type);
        Task ILastestResponseTypeStorage.UpdateAsync(string sid, Guid id, LatestResponseType type) => Task.FromResult(_responses[(sid, id)] = type);
        Task ILastestResponseTypeStorage.RemoveAsync(string sid, Guid id) => Task.FromResult(_responses.Remove((sid, id)));
        Task<Dictionary<string, Dictionary<Guid, LatestResponseType>>> ILastestResponseTypeStorage.GetAllAsync() =>
            Task.FromResult(_responses.GroupBy(r => r.Key.Item1).ToDictionary(g => g.Key, g => g.ToDictionary(r => r.Key.Item2, r => r.Value)));
        Task IUserActionStorage.AddAsync(Guid pluginId, Guid id, UserAction action) => Task.FromResult(_actions[(pluginId, id)] = action);
        Task IUserActionStorage.RemoveAsync(Guid pluginId, Guid id) => Task.FromResult(_actions.Remove((pluginId, id)));
        Task<Dictionary<string, List<UserAction>>> IUserActionStorage.GetAllAsync() =>
            Task.FromResult(_actions.GroupBy(a => a.Key.Item1.ToString()).ToDictionary(g => g.Key, g => g.Select(a => a.Value).ToList()));
        Task IOperationResultStorage.AddAsync(Guid pluginId, Guid id, OperationResult result) => Task.CompletedTask;
        Task IOperationResultStorage.RemoveAsync(Guid pluginId, Guid id) => Task.CompletedTask;
        Task<Dictionary<string, List<OperationResult>>> IOperationResultStorage.GetAllAsync() => Task.FromResult(new Dictionary<string, List<OperationResult>>());
    }

    /// <summary>The sending plugin, which takes its users' answers.</summary>
    private sealed class Sender : INotificationResponse
    {
        public readonly List<UserAction> Activated = new();
        public AgentPluginInfo GetAgentPluginInfo() => new();
        public void OnStartPlugin() { }
        public void OnStopPlugin() { }
        public Task NotificationActivatedAsync(UserAction userAction)
        {
            Activated.Add(userAction);
            return Task.CompletedTask;
        }
        public Task NotificationOperationAcknowledgedAsync(OperationResult operationResult) => Task.CompletedTask;
    }

    /// <summary>The secure storage plugin is only looked for before a restore; the stores above stand for it.</summary>
    private sealed class NoStorage : ISecureDataStorageAsync
    {
        public Task<bool> IsHardwareSecurityTypeAvailableAsync(HardwareSecurityType hwSecType) => throw new NotSupportedException();
        public Task<bool> StoreExistsAsync(string storeName, Guid? productId) => throw new NotSupportedException();
        public Task<SecureStoreContext> CreateStoreAsync(string storeName, Guid? productId, SecurityContext context) => throw new NotSupportedException();
        public Task<SecureStoreContext> OpenStoreAsync(string storeName, Guid? productId, SecurityContext context) => throw new NotSupportedException();
        public Task CloseStoreAsync(SecureStoreContext storeContext) => throw new NotSupportedException();
        public Task<bool> DataExistsAsync(SecureStoreContext storeContext, string dataName) => throw new NotSupportedException();
        public Task DeleteStoreAsync(SecureStoreContext storeContext) => throw new NotSupportedException();
        public Task SetDataAsync(SecureStoreContext storeContext, SecureDataInfo secureData) => throw new NotSupportedException();
        public Task<SecureDataInfo> GetDataAsync(SecureStoreContext storeContext, string dataName) => throw new NotSupportedException();
        public Task<IList<string>> GetDataNamesAsync(SecureStoreContext storeContext) => throw new NotSupportedException();
        public Task DeleteDataAsync(SecureStoreContext storeContext, string dataName) => throw new NotSupportedException();
    }

    /// <summary>
    /// The plugin's own caches and queues, as NotificationPluginParameters joins them, over the stores above; the
    /// caller is the systray, named by its agent id.
    /// </summary>
    private sealed class Parameters : INotificationPluginParameters
    {
        public Parameters(ILog log, Stores stores, Sender sender, Guid systrayId)
        {
            Log = log;
            var latest = new LatestResponseTypeByNotificationIdBySid(log, stores);
            OperationQueueBySid = new OperationQueueBySid(log, latest, GetNotificationProtocolUriPluginFunc);
            OperationCache = new OperationCache(latest, new OperationHistoryByNotificationId(log, stores), stores, log, GetNotificationProtocolUriPluginFunc);
            GetPluginFunc = _ => sender;
            ResponseCache = new ResponseCache(log, stores, stores, GetPluginFunc);
            SystrayLauncher = new SystrayLauncher(log, GetNotificationProtocolUriPluginFunc);
            var caller = new CallerContextAccessor(systrayId);
            GetCallerContextFunc = () => caller;
        }

        public ILog Log { get; }
        public OperationQueueBySid OperationQueueBySid { get; }
        public IOperationCache OperationCache { get; }
        public Func<uint, string> GetSidForSessionIdFunc => _ => null!;
        public IResponseCache ResponseCache { get; }
        public bool IsRunning => false;
        public Func<Guid, INotificationResponse> GetPluginFunc { get; }
        public ISecureDataStorageAsync Storage { get; set; } = new NoStorage();
        public Func<ISecureDataStorageAsync> GetStoragePluginFunc => () => Storage;
        public Func<IPreference> GetPreferencePluginFunc => () => null!;
        public ISystrayLauncher SystrayLauncher { get; }
        public Func<INotificationProtocolURI> GetNotificationProtocolUriPluginFunc => () => null!;
        public Func<IAsyncDataAccessor<ICallerContext>> GetCallerContextFunc { get; }
        public Func<INotificationPreference> GetNotificationPreferencePluginFunc => () => null!;
        public void Dispose() { }
    }

    [Fact]
    public async Task ANotificationReachesItsUserOnceInTheUsersLanguageAndTheUsersActionReachesTheSender()
    {
        var (agent, _) = AgentRunner.Run(["NoPlugins.dll"]);
        try
        {
            var (sender, senderId, systrayId, user, french) = (new Sender(), Guid.NewGuid(), Guid.NewGuid(), "S-1-5-21-1", new CultureInfo("fr-FR"));
            var parameters = new Parameters(agent.CreateLogger("NotiTests", typeof(NotificationPluginTests)), new Stores(), sender, systrayId);
            var plugin = new NotificationPlugin(agent, parameters);
            var body = new LocaleBodyParameters { DefaultParameters = new() { Title = "Update" } };
            body.LocalizedParameters[new CultureInfo("fr")] = new() { Title = "Mise à jour" };
            var duration = new NotificationDuration(TimeSpan.FromHours(1));

            // Nothing is taken before the plugin has restored its state.
            await Assert.ThrowsAsync<NotificationPluginException>(() => plugin.NewNotificationAsync(senderId, systrayId, body, duration, user, NotificationPriority.Info, default));
            // A restore tried before the secure storage is there fails, and the next one restores.
            parameters.Storage = null;
            await Assert.ThrowsAsync<NotificationPluginException>(() => plugin.RestoreFromStorageAsyncIfNeeded());
            parameters.Storage = new NoStorage();
            Assert.True(await plugin.RestoreFromStorageAsyncIfNeeded());

            var id = await plugin.NewNotificationAsync(senderId, systrayId, body, duration, user, NotificationPriority.Info, default);
            Assert.Null(await plugin.GetNextNotificationOperationAsync("S-1-5-21-2", french, default));
            var operation = await plugin.GetNextNotificationOperationAsync(user, french, default);
            Assert.Equal(id, operation!.NotificationParameters.NotificationId);
            Assert.Equal("Mise à jour", operation.BodyParameters!.Title);
            Assert.Null(await plugin.GetNextNotificationOperationAsync(user, french, default));

            await plugin.NotificationActivatedAsync(new UserAction { PluginId = senderId, NotificationId = id, Sid = user }, default);
            Assert.Empty(sender.Activated);
            await plugin.DrainResponseCacheAsync();
            Assert.Equal([id], sender.Activated.Select(a => a.NotificationId));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
