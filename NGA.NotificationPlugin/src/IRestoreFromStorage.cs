/*
 * Restores state from storage on demand, reporting the outcome as a bool.
 */
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface IRestoreFromStorage
    {
        Task<bool> RestoreFromStorageAsyncIfNeeded();
    }
}
