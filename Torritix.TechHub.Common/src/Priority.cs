namespace Torritix.TechHub.Common;

/// <summary>
/// Priority of a datatype.
/// </summary>
public enum Priority
{
    /// <summary>
    /// Low priority.
    /// </summary>
    Low = 0,

    /// <summary>
    /// Normal priority.
    /// </summary>
    Normal = 10,

    /// <summary>
    /// High priority.
    /// </summary>
    High = 20,

    /// <summary>
    /// Realtime priority.
    /// </summary>
    Realtime = 30,
}
