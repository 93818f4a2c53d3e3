/*
 * Keeps the in-memory and persisted record of live notifications and routes each operation, user
 * action and operation result to three stores: a linked list of NotificationDetail entries
 * mirrored into NotificationDetailStorage, the per-notification operation history, and the latest
 * response type per session id and notification. AddAsync records every operation in the history
 * but creates a detail only for a new notification, so the detail list decides which notifications
 * GetUnsentOperations walks and which ones RemoveExpiredNotificationsAsync can expire. RemoveAsync
 * clears a notification from all three stores. RestoreFromStorageAsync rebuilds all three after a
 * restart and then announces the systray ids that have restored notifications.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Extensions;
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin;

internal class OperationCache : IOperationCache
{
    /// <summary>
    /// Raised from RestoreFromStorageAsync with the distinct systray ids of the restored details,
    /// and only when at least one detail was restored.
    /// </summary>
    public event EventHandler<NewNotificationsRestoredEventArgs> NewNotificationsRestored;

    private readonly Func<INotificationProtocolURI> GetNotificationProtocolURIPluginFunc;

    private ILatestResponseTypeByNotificationIdBySid LatestResponseTypeByNotificationIdBySid { get; }

    private IOperationHistoryByNotificationId OperationHistoryByNotificationId { get; }

    private INotificationDetailStorage NotificationDetailStorage { get; }

    private ILog Log { get; }

    /// <summary>
    /// Details of cached new notifications in insertion order; each add and remove made here also
    /// writes NotificationDetailStorage.
    /// </summary>
    private LinkedList<NotificationDetail> NotificationDetails { get; } = new();

    public OperationCache(ILatestResponseTypeByNotificationIdBySid latestResponseTypeByNotificationIdBySid,
        IOperationHistoryByNotificationId operationHistoryByNotificationId,
        INotificationDetailStorage notificationDetailStorage,
        ILog log,
        Func<INotificationProtocolURI> getNotificationProtocolURIPluginFunc)
    {
        LatestResponseTypeByNotificationIdBySid = latestResponseTypeByNotificationIdBySid;
        OperationHistoryByNotificationId = operationHistoryByNotificationId;
        NotificationDetailStorage = notificationDetailStorage;
        Log = log;
        GetNotificationProtocolURIPluginFunc = getNotificationProtocolURIPluginFunc;
    }

    public async Task AddUserActionAsync(string sid, UserAction userAction)
    {
        var notificationId = userAction.NotificationId;
        Log.Info($"{nameof(OperationCache)}.{nameof(AddUserActionAsync)} {sid}, {notificationId}");
        // Marking the notification UserInitiated for this sid is what makes OperationQueueBySid
        // stop queueing further operations of it for that session.
        await LatestResponseTypeByNotificationIdBySid.AddOrUpdateAsync(sid, notificationId, LatestResponseType.UserInitiated);
    }

    public async Task AddOperationResultAsync(string sid, IOperationResult operationResult)
    {
        Guid notificationId = operationResult.NotificationId;
        LatestResponseType latestResponseType = operationResult.GetLatestResponseType();
        Log.Info($"{nameof(OperationCache)}.{nameof(AddOperationResultAsync)} {sid}, {notificationId}, {latestResponseType}");
        await LatestResponseTypeByNotificationIdBySid.AddOrUpdateAsync(sid, notificationId, latestResponseType);
    }

    public async Task AddAsync(INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationCache)}.{nameof(AddAsync)} {notificationOperation.NotificationParameters.NotificationId}, {notificationOperation.NotificationOperationType}");
        // History is written first: for a new notification its AddAsync throws if the id already
        // has a history, so a duplicate never reaches AddNotificationDetailAsync and no second
        // detail is added.
        await OperationHistoryByNotificationId.AddOrUpdateAsync(notificationOperation.NotificationParameters.NotificationId, notificationOperation);
        if (notificationOperation.NotificationOperationType != NotificationOperationType.NewNotification)
        {
            return;
        }

        await AddNotificationDetailAsync(notificationOperation);
    }

    public async Task RemoveExpiredNotificationsAsync()
    {
        Log.Info($"{nameof(OperationCache)}.{nameof(RemoveExpiredNotificationsAsync)} started");
        // ToList snapshots the expired entries because RemoveAsync removes from
        // NotificationDetails, and changing a LinkedList while enumerating it throws. A detail
        // whose CacheDuration point in time lies before now counts as expired.
        var expiredDetailsForRemoval = NotificationDetails.Where(x => DateTimeOffset.Now > x.CacheDuration).ToList();
        foreach (var notificationDetail in expiredDetailsForRemoval)
        {
            await RemoveAsync(notificationDetail.NotificationId);
        }
    }

    public async Task RemoveAsync(Guid notificationId)
    {
        Log.Info($"{nameof(OperationCache)}.{nameof(RemoveAsync)} {notificationId} started");
        // First throws InvalidOperationException when the id has no cached detail, so only cached
        // new notifications can be removed, and in that case the other two stores are left
        // untouched.
        NotificationDetail notificationDetail = NotificationDetails.First(x => x.NotificationId == notificationId);
        await RemoveNotificationDetailAsync(notificationDetail);
        await OperationHistoryByNotificationId.RemoveAsync(notificationDetail.NotificationId);
        await LatestResponseTypeByNotificationIdBySid.RemoveForAllSidsAsync(notificationDetail.NotificationId);
    }

    public List<INotificationOperation> GetUnsentOperations(string sid)
    {
        Log.Info($"{nameof(OperationCache)}.{nameof(GetUnsentOperations)} {sid}");
        List<INotificationOperation> unsentOperations = new();
        // Ids come from the detail list, so only notifications with a cached detail are checked;
        // the history lookup throws for an id it does not hold, so both stores must hold the same
        // ids.
        List<Guid> notificationIds = NotificationDetails.Select(x => x.NotificationId).ToList();
        foreach (Guid notificationId in notificationIds)
        {
            // Null when this sid has no recorded response for the notification; it is passed on as
            // is for the history to interpret.
            LatestResponseType? latestResponseType = LatestResponseTypeByNotificationIdBySid.GetLatestResponseType(sid, notificationId);
            unsentOperations.AddRange(OperationHistoryByNotificationId.GetUnsentOperations(notificationId, latestResponseType, sid));
        }

        return unsentOperations;
    }

    public async Task RestoreFromStorageAsync()
    {
        Log.Info($"{nameof(OperationCache)}.{nameof(RestoreFromStorageAsync)} started");
        NotificationDetails.Clear();
        var allNotificationDetails = await NotificationDetailStorage.GetAllAsync();
        Log.Trace($"{nameof(OperationCache)}.{nameof(RestoreFromStorageAsync)} Count = {allNotificationDetails.Count}");
        foreach (var notificationDetail in allNotificationDetails)
        {
            try
            {
                // A detail stored without a systray id gets one resolved now; if resolution
                // throws, the detail is logged and left out of the in-memory list, so it is
                // neither expired nor checked for unsent operations.
                if (notificationDetail.SystrayId == Guid.Empty)
                {
                    Log.Warning($"{nameof(OperationQueue)}.{nameof(RestoreFromStorageAsync)} SystrayId is empty. Checking for installed products");
                    notificationDetail.SystrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolURIPluginFunc);
                }
            }
            catch (Exception)
            {
                Log.Error($"{nameof(OperationQueue)}.{nameof(RestoreFromStorageAsync)} SystrayId is empty and failed to get installed products for Notification - {notificationDetail.NotificationId}");
                continue;
            }

            NotificationDetails.AddLast(notificationDetail);
        }

        // Both other stores are rebuilt before the event fires, so subscribers start only after
        // all three are restored.
        await LatestResponseTypeByNotificationIdBySid.RestoreFromStorageAsync();
        await OperationHistoryByNotificationId.RestoreFromStorageAsync();
        if (NotificationDetails.Count > 0)
        {
            // Distinct collapses details sharing a systray id, e.g. three details on systray ids
            // A, A and B give the list [A, B].
            List<Guid> systrayIds = NotificationDetails.Select(x => x.SystrayId).Distinct().ToList();
            InvokeNewNotificationsRestoredEventAsync(systrayIds);
        }
    }

    private void InvokeNewNotificationsRestoredEventAsync(List<Guid> systrayIds)
    {
        Log.Info($"{nameof(InvokeNewNotificationsRestoredEventAsync)} {nameof(NewNotificationsRestored)} started");
        NewNotificationsRestoredEventArgs eventArgs = new(systrayIds);
        NewNotificationsRestored?.AsyncFireAndForget(this, eventArgs, CancellationToken.None, Log);
    }

    /// <summary>
    /// Returns true for an id with no cached detail and when every cached detail for the id has the
    /// operation's priority; a priority mismatch throws instead, so the method never returns false.
    /// </summary>
    public bool IsValidUpdate(INotificationOperation notificationOperation)
    {
        var notificationDetails = NotificationDetails.Where(x => x.NotificationId == notificationOperation.NotificationParameters.NotificationId);
        if (!notificationDetails.Any())
        {
            Log.Info($"{nameof(OperationCache)}.{nameof(IsValidUpdate)} {notificationOperation.NotificationParameters.NotificationId} is not found in cache. It's a new operation");
            return true;
        }

        var valid = notificationDetails.All(notification => notification.NotificationPriority == notificationOperation.NotificationParameters.NotificationPriority);
        if (!valid)
        {
            throw new InvalidOperationException($"{nameof(OperationCache)}.{nameof(IsValidUpdate)} {notificationOperation.NotificationParameters.NotificationId} has different priorities in cache");
        }

        return valid;
    }

    private async Task AddNotificationDetailAsync(INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationCache)}.{nameof(AddNotificationDetailAsync)} {notificationOperation.NotificationParameters.NotificationId}");
        // A new notification must carry a duration because its CacheDuration becomes the expiry
        // checked by RemoveExpiredNotificationsAsync.
        if (notificationOperation.NotificationDuration == null)
        {
            throw new InvalidOperationException("NotificationDuration should not be null");
        }

        NotificationDetail notificationDetail = new(notificationOperation.NotificationParameters.NotificationId, notificationOperation.NotificationDuration.CacheDuration, notificationOperation.CreateDateTime, notificationOperation.NotificationParameters.SystrayId, notificationOperation.NotificationParameters.NotificationPriority);
        NotificationDetails.AddLast(notificationDetail);
        await NotificationDetailStorage.AddAsync(notificationOperation.NotificationParameters.NotificationId, notificationDetail);
    }

    private async Task RemoveNotificationDetailAsync(NotificationDetail notificationDetail)
    {
        Log.Info($"{nameof(OperationCache)}.{nameof(RemoveNotificationDetailAsync)} {notificationDetail.NotificationId}");
        NotificationDetails.Remove(notificationDetail);
        await NotificationDetailStorage.RemoveAsync(notificationDetail.NotificationId);
    }
}
