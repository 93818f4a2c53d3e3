using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents a plugin capable of running Models. 
    /// </summary>
    public interface IModelPlugin : IJobProcessor, IModelPluginDescription, IProvideConstraintValues, IFrameworkPluginConditionNotification
    {
        /// <summary>
        /// Initializes the plugin to a runnable state. This is called when the plugin host starts the plugin.
        /// </summary>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the completion of status.</param>
        /// <returns>Returns a <see cref="Task"/> that when awaited indicates completion of the initialization. If an exception
        /// is thrown, initialization is deemed to failed and the Model will be unloaded.</returns>
        Task InitializeAsync (CancellationToken ct);

        /// <summary>
        /// Uninitializes the plugin. This is called when the plugin host stops the plugin. This method must return 
        /// <b>before</b> the <see cref="InitializeAsync"/> method can be called again for the same type.
        /// </summary>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the completion of the task.</param>
        /// <returns>Returns a <see cref="Task"/> that when awaited indicates completion of the uninitialization</returns>
        Task UninitializeAsync (CancellationToken ct);

        /// <summary>
        /// Gets the Core Version for the plugin. This is used to identify which plugin the Model is currently 
        /// running. The <see cref="InterfaceVersion"/> <b>JobInterface</b> property is used to identify what interface 
        /// version the plugin supports. 
        /// </summary>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>The plugin version</returns>
        Task<Version> GetCoreVersionAsync (CancellationToken ct);
    }
}
