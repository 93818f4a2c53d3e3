namespace Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Starting state of a data type; starts at 1, so the default value 0 is not a named state.
/// </summary>
public enum DatatypeState
{
    Dormant = 1,

    Enabled,

    Disabled,

    /// <summary>
    /// Dormant, with a request to collect it when it is asked for (set by a configuration profile).
    /// </summary>
    DormantRequest,

    /// <summary>
    /// Dormant because an administrator disabled it.
    /// </summary>
    DormantForDisable,

    /// <summary>
    /// Dormant because an administrator blocked it.
    /// </summary>
    DormantForBlock,

    /// <summary>
    /// No state yet: the previous state of a datatype on its first load.
    /// </summary>
    None,

    Uninitialized,

    Background,

    Profiling,

    /// <summary>
    /// No collector supports the datatype.
    /// </summary>
    Unsupported,

    Idle,

    /// <summary>
    /// A collection of the datatype is running.
    /// </summary>
    RUNNING,

    /// <summary>
    /// A collection of the datatype has succeeded.
    /// </summary>
    SUCCESS,

    /// <summary>
    /// The scheduler evaluates the requests of the datatypes that run: the enabled ones.
    /// </summary>
    Running = Enabled,

    /// <summary>
    /// No state is stored for the datatype: the same as None.
    /// </summary>
    Unknown = None
}
