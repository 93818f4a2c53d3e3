using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Defines the Policy Management system that must be implemented by libraries implementing the Policy Management System role
    /// </summary>
    public interface IPolicyManagement
    {
        // This needs to be delayed until we know the Policy Management System library is loaded, else other adapters that depend on the Policy Management system 
        // won't get updates on how policy evaluations are progressing
        event EventHandler PolicyUpdated;

        //When false all values are default or empty
        bool IsInitialized { get; }

        /// <summary>
        /// Loads adapters and their providers. IsInitialized is true once this returns, even if
        /// every adapter was skipped.
        /// </summary>
        void Initialize();

        #region Importer Methods ... really don't belong in this interface, but IDcfConfiguration requires them
        /// <summary>Gets the immediate children sub keys of the given parent keypath, and returns as a list of strings .</summary>
        /// <remarks><para>If <paramref name="parentPath"/> is empty, the return is a list of all root level key names, else the parent path returns all 
        /// immediate child keypaths</para> 
        /// PolicyManagement returns only those "requested and available" defaults</remarks>
        /// <param name="parentPath"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<System.Collections.Generic.List<string>> GetChildKeysAsync(string parentPath, CancellationToken cancellationToken);
        /// <summary>Get the value for a specific key, and returns as a string</summary>
        /// <remarks>PolicyManagement returns only the "requested and available" default value</remarks>
        /// <param name="key"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<ConfigurationInfo> GetConfigValueAsync(string key, CancellationToken cancellationToken);
        #endregion


        /// <summary>
        /// Indicates if the system can apply policy updates for a specific component
        /// </summary>
        /// <param name="adapterId"></param>
        /// <returns></returns>
        bool CanControlConfiguration(Guid adapterId);

        /// <summary>
        /// Locks the configuration of Policy Management System so that one adapter 
        /// can write to its configuration section.
        /// </summary>
        /// <param name="adapterId">the id of the Policy Adapter, uniquely identifying which adapter's configuration 
        /// section(s) the caller is allowed to write to.</param>
        /// <param name="cancellationToken">a cancellation token</param>
        /// <returns>Task boolean, true if the lock was acquired and false if it wasn't</returns>
        Task<bool> TryGetWriteLockAsync(Guid adapterId, CancellationToken cancellationToken);

        /// <summary>
        /// Releases the write lock on the Policy Management System configuration so that other adapters
        /// can write to their configuration section(s)
        /// </summary>
        /// <param name="adapterId">the id of the Policy Adapter, allowing Policy Management System
        /// to identify which PAs are permitted unlocking.</param>
        void ReleaseWriteLock(Guid adapterId);

        /// <summary>
        /// Disposes the change registrations and then the providers that are disposable.
        /// </summary>
        void Dispose();
    }
}
