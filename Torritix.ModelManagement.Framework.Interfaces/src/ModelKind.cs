namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents the kind of a model.
/// </summary>
public enum ModelKind
{
    /// <summary>
    /// Unknown.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The model provides synchronous execution behavior.
    /// </summary>
    Run = 1,

    /// <summary>
    /// The model provides streaming execution behavior.
    /// </summary>
    Stream = 2,
}
