using System;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces
{
    /// <summary>
    /// Interface define the core plugin initialization state
    /// </summary>
    public interface IInitializationNotificationSupport
    {
        /// <summary>
        /// Event for notification when core plugin initialization is complete.
        /// </summary>
        event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

        /// <summary>
        /// Gets current initialization state.
        /// </summary>
        ValueTask<InitializationState> GetCurrentInitializationStateAsync();
    }
}
