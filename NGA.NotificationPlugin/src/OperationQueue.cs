/*
 * Keeps one OrderedPriorityQueue of operations per systray id for a single session. AddAsync
 * resolves an empty systray id through SystrayHelper, creates the queue for the resolved id on
 * first use and enqueues the operation under its notification priority; GetNext takes from the
 * queue of the id it is given.
 */
using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin;

internal class OperationQueue : IOperationQueue
{
    private ILog Log { get; }

    private Dictionary<Guid, OrderedPriorityQueue<INotificationOperation, NotificationPriority>> OperationsDictionary { get; } = new();
    private readonly Func<INotificationProtocolURI> _getNotificationProtocolUriPluginFunc;

    public OperationQueue(ILog log, Func<INotificationProtocolURI> getNotificationProtocolURIPluginFunc)
    {
        Log = log;
        _getNotificationProtocolUriPluginFunc = getNotificationProtocolURIPluginFunc;
    }

    public async Task AddAsync(INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(OperationQueue)}.{nameof(AddAsync)}: {notificationOperation.NotificationParameters.NotificationId}, {notificationOperation.NotificationSourceType}");
        var systrayId = notificationOperation.NotificationParameters.SystrayId;
        // Operations are stored under the resolved id, so one arriving with Guid.Empty is later
        // found under the systray id SystrayHelper returned, not under Guid.Empty.
        systrayId = await GetSystrayIdOrDefaultAsync(systrayId);
        EnsureQueueExists(systrayId);
        OperationsDictionary[systrayId].Enqueue(notificationOperation, notificationOperation.NotificationParameters.NotificationPriority);
    }

    private async Task<Guid> GetSystrayIdOrDefaultAsync(Guid systrayId)
    {
        if (systrayId == Guid.Empty)
        {
            Log.Warning($"{nameof(OperationQueue)}.{nameof(AddAsync)} SystrayId is empty. Checking for installed products");
            systrayId = await SystrayHelper.GetSystrayIdAsync(_getNotificationProtocolUriPluginFunc);
        }

        return systrayId;
    }

    private void EnsureQueueExists(Guid systrayId)
    {
        if (!OperationsDictionary.ContainsKey(systrayId))
        {
            OperationsDictionary.Add(systrayId, new OrderedPriorityQueue<INotificationOperation, NotificationPriority>());
        }
    }

    public INotificationOperation GetNext(Guid systrayId, NotificationPriority notificationPriority)
    {
        Log.Info($"{nameof(OperationQueue)}.{nameof(GetNext)} started");
        // Returns null both when no queue exists for the id and when that queue is empty;
        // otherwise the requested priority is passed to Dequeue and the first item of its result
        // is returned.
        if (OperationsDictionary.TryGetValue(systrayId, out var queue) && queue.Any())
        {
            return queue.Dequeue(notificationPriority).Item1;
        }

        return null;
    }
}
