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
}
