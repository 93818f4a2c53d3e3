/*
 * Holds one OperationHistory per notification id in memory and mirrors each change into
 * OperationHistoryStorage. AddOrUpdateAsync sends a NewNotification operation to AddAsync, which
 * starts a history and throws if the id already has one, and every other type to UpdateAsync,
 * which throws unless a history exists, appends the operation and persists the full state. A
 * notification's first operation therefore has to be its NewNotification one.
 */
using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin;

internal class OperationHistoryByNotificationId : IOperationHistoryByNotificationId
{
    private ILog Log { get; }

    private IOperationHistoryStorage OperationHistoryStorage { get; }

    /// <summary>
    /// Keyed by notification id; rebuilt only by RestoreFromStorageAsync and otherwise changed in
    /// step with the storage writes.
    /// </summary>
    private Dictionary<Guid, OperationHistory> Dict { get; } = new();

    public OperationHistoryByNotificationId(ILog log, IOperationHistoryStorage operationHistoryStorage)
    {
        Log = log;
        OperationHistoryStorage = operationHistoryStorage;
    }

    public async Task RemoveAsync(Guid notificationId)
    {
        Log.Info($"{nameof(OperationHistoryByNotificationId)}.{nameof(RemoveAsync)} {notificationId}");
        // Dictionary.Remove does nothing for an unknown id, so for such an id only the storage
        // call has any effect.
        Dict.Remove(notificationId);
        await OperationHistoryStorage.RemoveAsync(notificationId);
    }

    public async Task AddOrUpdateAsync(Guid notificationId, INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationHistoryByNotificationId)}.{nameof(AddOrUpdateAsync)} {notificationId}");
        if (notificationOperation.NotificationOperationType == NotificationOperationType.NewNotification)
        {
            await AddAsync(notificationId, notificationOperation);
        }
        else
        {
            await UpdateAsync(notificationId, notificationOperation);
        }
    }

    public List<INotificationOperation> GetUnsentOperations(Guid notificationId, LatestResponseType? latestResponseType, string sid)
    {
        Log.Info($"{nameof(OperationHistoryByNotificationId)}.{nameof(GetUnsentOperations)} {notificationId}, {latestResponseType}, {sid}");
        // Unlike RemoveAsync, an unknown id is an error here; OperationCache asks only for ids
        // that have a cached detail.
        if (!Dict.ContainsKey(notificationId))
        {
            throw new InvalidOperationException("OperationHistory not found");
        }

        return Dict[notificationId].GetUnsentOperations(latestResponseType, sid).ToList();
    }

    public async Task RestoreFromStorageAsync()
    {
        Log.Info($"{nameof(OperationHistoryByNotificationId)}.{nameof(RestoreFromStorageAsync)} started");
        // Clearing first lets a repeated restore replace the dictionary; Dict.Add throws if
        // storage returns the same id twice.
        Dict.Clear();
        var allState = await OperationHistoryStorage.GetAllAsync();
        Log.Trace($"{nameof(OperationHistoryByNotificationId)}.{nameof(RestoreFromStorageAsync)} count = {allState.Count}");
        foreach (var (notificationId, notificationOperation) in allState)
        {
            Dict.Add(notificationId, new OperationHistory(notificationOperation));
        }
    }

    private async Task AddAsync(Guid notificationId, INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationHistoryByNotificationId)}.{nameof(AddAsync)} {notificationId}, {notificationOperation.NotificationSourceType}");
        if (Dict.ContainsKey(notificationId))
        {
            throw new InvalidOperationException("NewOperation already exists for notificationId");
        }

        Dict.Add(notificationId, new OperationHistory(notificationOperation));
        // A new history is persisted as its first operation, with both other state fields null.
        await OperationHistoryStorage.AddAsync(notificationId, new OperationHistoryState(notificationOperation, null, null));
    }

    private async Task UpdateAsync(Guid notificationId, INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationHistoryByNotificationId)}.{nameof(UpdateAsync)} {notificationId}, {notificationOperation.NotificationSourceType}");
        if (!Dict.ContainsKey(notificationId))
        {
            throw new InvalidOperationException("OperationHistory not found");
        }

        var operationHistory = Dict[notificationId];
        operationHistory.AddOperation(notificationOperation);
        // The whole state is rewritten after each update, not just the appended operation.
        await OperationHistoryStorage.UpdateAsync(notificationId, operationHistory.ToOperationHistoryState());
    }
}
