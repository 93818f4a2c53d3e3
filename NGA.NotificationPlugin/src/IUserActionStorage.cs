/*
 * Store contract for UserAction values keyed by plugin id and action Guid. GetAllAsync groups them
 * into lists by plugin id string.
 */
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IUserActionStorage
    {
        Task AddAsync(Guid pluginId, Guid userActionGuid, UserAction userAction);
        Task RemoveAsync(Guid pluginId, Guid userActionGuid);
        Task<Dictionary<string, List<UserAction>>> GetAllAsync();
    }
}
