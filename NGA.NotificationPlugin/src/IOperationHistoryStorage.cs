/*
 * Store contract for OperationHistoryState keyed by notification id. Add and update are separate
 * calls, and GetAllAsync returns the stored states by id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IOperationHistoryStorage
    {
        Task AddAsync(Guid notificationId, OperationHistoryState operationHistoryState);
        Task UpdateAsync(Guid notificationId, OperationHistoryState operationHistoryState);
        Task RemoveAsync(Guid notificationId);
        Task<Dictionary<Guid, OperationHistoryState>> GetAllAsync();
    }
}
