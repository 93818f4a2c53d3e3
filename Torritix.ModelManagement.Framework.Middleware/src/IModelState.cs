using System;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents the lifetime model state status of the model related to the ModelManagement.Framework.Middleware.
    /// ie. Uninitialized, Initializing, Initialized, Uninitializing,
    /// </summary>
    public interface IModelState
    {
        /// <summary>
        /// Gets the current state of model
        /// </summary>
        ModelState CurrentState { get; }
        /// <summary>
        /// Event handler that is raised when state changes.
        /// </summary>
        event EventHandler<ModelState> StateChangedEvent;
    }
}
