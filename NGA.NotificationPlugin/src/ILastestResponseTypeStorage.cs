/*
 * Persistent store contract for latest response types, each addressed by a user sid plus a
 * notification id. GetAllAsync returns them nested: first by sid, then by notification id.
 */
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface ILastestResponseTypeStorage
    {
        Task AddAsync(string sid, Guid notificationId, LatestResponseType latestResponseType);
        Task UpdateAsync(string sid, Guid notificationId, LatestResponseType latestResponseType);
        Task RemoveAsync(string sid, Guid notificationId);
        Task<Dictionary<string, Dictionary<Guid, LatestResponseType>>> GetAllAsync();
    }
}
