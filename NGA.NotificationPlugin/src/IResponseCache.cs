/*
 * Cache of user actions and operation results per plugin id. It can run the queues for every
 * plugin id and restore from storage.
 */
using NGA.Manager.Interfaces;
using System;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IResponseCache
    {
        Task AddUserActionAsync(Guid pluginId, UserAction userAction);
        Task AddOperationResultAsync(
            Guid pluginId,
            OperationResult operationResult
        );
        Task RunQueuesForAllPluginIdsAsync();
        Task RestoreFromStorageAsync();
    }
}
