/*
 * Holds one OperationQueue per session id and decides which sessions receive an operation. A
 * session gets its queue from AddNewOperationQueue, which throws on a duplicate sid, and loses it
 * through RemoveOperationQueue. Both add methods skip a session whose latest response for the
 * notification is UserInitiated, as set by OperationCache.AddUserActionAsync, and the broadcast
 * reaches only sessions that already have a queue.
 */
using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin;

internal class OperationQueueBySid : IOperationQueueBySid
{
    private ILog Log { get; }

    private ILatestResponseTypeByNotificationIdBySid LatestResponseTypeByNotificationIdBySid { get; }

    private Func<INotificationProtocolURI> GetNotificationProtocolURIPluginFunc { get; }

    private Dictionary<string, OperationQueue> Dict { get; } = new();

    public OperationQueueBySid(ILog log, ILatestResponseTypeByNotificationIdBySid latestResponseTypeByNotificationIdBySid, Func<INotificationProtocolURI> getNotificationProtocolURIPluginFunc)
    {
        Log = log;
        LatestResponseTypeByNotificationIdBySid = latestResponseTypeByNotificationIdBySid;
        GetNotificationProtocolURIPluginFunc = getNotificationProtocolURIPluginFunc;
    }

    public void RemoveOperationQueue(string sid)
    {
        Log.Info($"{nameof(OperationQueueBySid)}.{nameof(RemoveOperationQueue)} {sid}");
        // Removing an unknown sid is a no-op.
        if (Dict.ContainsKey(sid))
        {
            Dict.Remove(sid);
        }
    }

    public async Task AddToAllOperationQueuesAsync(INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationQueueBySid)}.{nameof(AddToAllOperationQueuesAsync)} {notificationOperation.NotificationParameters.NotificationId}, {notificationOperation.NotificationSourceType}");
        foreach (var (sid, operationQueue) in Dict)
        {
            // Each session is checked on its own, so one user's action suppresses the operation
            // only for that sid.
            if (!IsUserActivated(sid, notificationOperation.NotificationParameters.NotificationId))
            {
                await operationQueue.AddAsync(notificationOperation);
            }
        }
    }

    public async Task<bool> AddToOperationQueueBySidAsync(string sid, INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationQueueBySid)}.{nameof(AddToOperationQueueBySidAsync)} {sid}, {notificationOperation.NotificationParameters.NotificationId}, {notificationOperation.NotificationSourceType}");
        // Returns false both for a user-activated notification and for a sid without a queue; true
        // only after the operation was enqueued.
        if (IsUserActivated(sid, notificationOperation.NotificationParameters.NotificationId))
        {
            return false;
        }

        if (!Contains(sid))
        {
            return false;
        }

        await Dict[sid].AddAsync(notificationOperation);
        return true;
    }

    public OperationQueue GetOperationQueue(string sid)
    {
        Log.Info($"{nameof(OperationQueueBySid)}.{nameof(GetOperationQueue)} {sid}");
        // Throws rather than creating a queue; queues come only from AddNewOperationQueue.
        if (!Contains(sid))
        {
            throw new InvalidOperationException("OperationQueue not found for sessionId");
        }

        return Dict[sid];
    }

    public bool Contains(string sid)
    {
        var contains = Dict.ContainsKey(sid);
        Log.Trace($"{nameof(OperationQueueBySid)}.{nameof(Contains)}, {sid}, {contains}");
        return contains;
    }

    public int UserCount => Dict.Count;

    public void AddNewOperationQueue(string sid)
    {
        Log.Info($"{nameof(OperationQueueBySid)}.{nameof(AddNewOperationQueue)} {sid}");
        if (Dict.ContainsKey(sid))
        {
            throw new InvalidOperationException("OperationQueue already exists");
        }

        // Each new queue shares this instance's Log and systray lookup func.
        Dict.Add(sid, new OperationQueue(Log, GetNotificationProtocolURIPluginFunc));
    }

    private bool IsUserActivated(string sid, Guid notificationId)
    {
        // A sid with no recorded response yields null, which is not UserInitiated, so the
        // operation is queued.
        return LatestResponseTypeByNotificationIdBySid.GetLatestResponseType(sid, notificationId) == LatestResponseType.UserInitiated;
    }
}
