using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Interfaces;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Stops the session for a user
    /// </summary>
    public interface IStopSession
    {
        /// <summary>
        /// Stops the session for the user identified by the given sid, not by the numeric session
        /// id; a caller holding a session id can get the sid through GetSidForSessionIdFunc.
        /// </summary>
        public void StopSession(string sid);
    }

    /// <summary>
    /// Drains the response cache.
    /// </summary>
    internal interface IDrainResponseCache
    {
        /// <summary>
        /// Drains the response cache.
        /// </summary>
        public Task DrainResponseCacheAsync();
    }

    /// <summary>
    /// Restores from the Storage if needed.
    /// </summary>
    internal interface IRestoreFromStorage
    {
        /// <summary>
        /// Restores from the Storage if needed.
        /// </summary>
        /// <returns>returns true if Storage is restored else returns false</returns>
        public Task<bool> RestoreFromStorageAsyncIfNeeded();
    }
}
