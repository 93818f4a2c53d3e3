using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Keeps the users' answers (user actions and operation results) for the plugin that sent each
    /// notification, in memory and in storage, until that plugin runs and takes them.
    /// </summary>
    internal class ResponseCache : IResponseCache
    {
        private ILog Log { get; }

        private IUserActionStorage UserActionStorage { get; }

        private IOperationResultStorage OperationResultStorage { get; }

        private Func<Guid, INotificationResponse> GetPluginFunc { get; }

        private Dictionary<Guid, List<UserAction>> UserActions { get; } = new();

        private Dictionary<Guid, List<OperationResult>> OperationResults { get; } = new();

        public ResponseCache(ILog log, IUserActionStorage userActionStorage, IOperationResultStorage operationResultStorage, Func<Guid, INotificationResponse> getPluginFunc)
        {
            Log = log;
            UserActionStorage = userActionStorage;
            OperationResultStorage = operationResultStorage;
            GetPluginFunc = getPluginFunc;
        }

        public async Task AddUserActionAsync(Guid pluginId, UserAction userAction)
        {
            Log.Info($"{nameof(ResponseCache)}.{nameof(AddUserActionAsync)} {pluginId}, {userAction.NotificationId}");
            Add(UserActions, pluginId, userAction);
            await UserActionStorage.AddAsync(pluginId, GetResponseId(userAction), userAction);
        }

        public async Task AddOperationResultAsync(Guid pluginId, OperationResult operationResult)
        {
            Log.Info($"{nameof(ResponseCache)}.{nameof(AddOperationResultAsync)} {pluginId}, {operationResult.NotificationId}");
            Add(OperationResults, pluginId, operationResult);
            await OperationResultStorage.AddAsync(pluginId, GetResponseId(operationResult), operationResult);
        }

        /// <summary>
        /// Hands each plugin that is found its answers, oldest first, and forgets those it took.
        /// </summary>
        public async Task RunQueuesForAllPluginIdsAsync()
        {
            Log.Info($"{nameof(ResponseCache)}.{nameof(RunQueuesForAllPluginIdsAsync)} started");
            foreach (var pluginId in UserActions.Keys.Union(OperationResults.Keys).ToList())
            {
                var plugin = GetPluginFunc(pluginId);
                if (plugin is null)
                {
                    Log.Trace($"{nameof(RunQueuesForAllPluginIdsAsync)}: plugin {pluginId} not found");
                    continue;
                }

                await RunQueueAsync(UserActions, pluginId, plugin.NotificationActivatedAsync, id => UserActionStorage.RemoveAsync(pluginId, id));
                await RunQueueAsync(OperationResults, pluginId, plugin.NotificationOperationAcknowledgedAsync, id => OperationResultStorage.RemoveAsync(pluginId, id));
            }
        }

        public async Task RestoreFromStorageAsync()
        {
            Log.Info($"{nameof(ResponseCache)}.{nameof(RestoreFromStorageAsync)} started");
            UserActions.Clear();
            OperationResults.Clear();
            foreach (var (pluginId, userActions) in await UserActionStorage.GetAllAsync())
            {
                UserActions.Add(new Guid(pluginId), userActions);
            }
            foreach (var (pluginId, operationResults) in await OperationResultStorage.GetAllAsync())
            {
                OperationResults.Add(new Guid(pluginId), operationResults);
            }
        }

        private async Task RunQueueAsync<T>(Dictionary<Guid, List<T>> queues, Guid pluginId, Func<T, Task> deliver, Func<Guid, Task> remove)
        {
            if (!queues.TryGetValue(pluginId, out var queue))
            {
                return;
            }

            while (queue.Count > 0)
            {
                var response = queue[0];
                await deliver(response);
                queue.RemoveAt(0);
                await remove(GetResponseId(response));
            }
            queues.Remove(pluginId);
        }

        private static void Add<T>(Dictionary<Guid, List<T>> queues, Guid pluginId, T response)
        {
            if (!queues.TryGetValue(pluginId, out var queue))
            {
                queue = new List<T>();
                queues.Add(pluginId, queue);
            }
            queue.Add(response);
        }

        /// <summary>
        /// The storage key of an answer comes from its content, so that an answer restored from
        /// storage is removed under the key it was stored with.
        /// </summary>
        private static Guid GetResponseId(object response) =>
            new Guid(MD5.HashData(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response))));
    }
}
