using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Interfaces
{
    /// <summary>
    /// The policy manager as the adapters use it: one adapter at a time writes its configuration under the
    /// write lock.
    /// </summary>
    public interface IPolicyAdapterManager : IPolicyManager
    {
        bool CanControlConfiguration(Guid adapterId);

        Task<bool> TryGetWriteLockAsync(Guid adapterId, CancellationToken cancellationToken);

        void ReleaseWriteLock(Guid adapterId);
    }
}
