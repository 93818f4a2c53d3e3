namespace Torritix.TechHub.Common;

/// <summary>
/// SMI action.
/// </summary>
public enum SmiAction
{
    /// <summary>
    /// No action.
    /// </summary>
    None = 0,

    /// <summary>
    /// Throttle.
    /// </summary>
    Throttle = 1,

    /// <summary>
    /// Block.
    /// </summary>
    Block = 2,

    /// <summary>
    /// Suppress the restricted collections once: the same as Throttle.
    /// </summary>
    SuppressOnce = Throttle,

    /// <summary>
    /// Suppress the restricted collections: the same as Block.
    /// </summary>
    Suppress = Block,
}
