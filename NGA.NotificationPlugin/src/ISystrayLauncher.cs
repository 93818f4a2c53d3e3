/*
 * Disposable launcher that starts a systray by its Guid and reports the outcome as a bool.
 */
using System;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal interface ISystrayLauncher : IDisposable
    {
        Task<bool> LaunchAsync(Guid systrayId);
    }
}
