/*
 * Store contract for notification details keyed by notification id. GetAllAsync returns only the
 * details as a list, without their ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface INotificationDetailStorage
    {
        Task AddAsync(Guid notificationId, NotificationDetail notificationDetail);
        Task RemoveAsync(Guid notificationId);
        Task<List<NotificationDetail>> GetAllAsync();
    }
}
