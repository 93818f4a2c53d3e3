namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Declare an enum to represent model state.
/// </summary>
public enum ModelState
{
    /// <summary>
    /// Unknown State.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Models initial state.
    /// </summary>
    Start,

    /// <summary>
    /// The plugin has been initialized and is connected with the adapter.
    /// </summary>
    Connected,

    /// <summary>
    /// The plugin has been initialized but is not connected with the adapter.
    /// </summary>
    Disconnected,

    /// <summary>
    /// The model is uninitialized.
    /// </summary>
    Uninitialized,

    /// <summary>
    /// The model has requested initialization.
    /// </summary>
    InitializeRequested,

    /// <summary>
    /// The model is initializing.
    /// </summary>
    Initializing,

    /// <summary>
    /// The model has initialized.
    /// </summary>
    Initialized,

    /// <summary>
    /// The model is compiling the prompt into its internal format.
    /// </summary>
    Compiling,

    /// <summary>
    /// The model is doing processing.
    /// </summary>
    RunningJob,

    /// <summary>
    /// The client plugin/model is initialized and not currently processing.
    /// </summary>
    Idle,

    /// <summary>
    /// The model has requested it be uninitialized.
    /// </summary>
    UninitializeRequested,

    /// <summary>
    /// The model is currently uninitializing.
    /// </summary>
    Uninitializing,

    /// <summary>
    /// Model error.
    /// </summary>
    Error,
}
