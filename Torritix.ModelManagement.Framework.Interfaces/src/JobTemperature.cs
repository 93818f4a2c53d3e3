namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Declare the job temperature.
/// </summary>
public enum JobTemperature
{
    /// <summary>
    /// This value is assigned by default and should not be chosen.
    /// </summary>
    None = 0,

    /// <summary>
    /// Indicates that a job favors the CPU for its inference.
    /// </summary>
    Cold = 1,

    /// <summary>
    /// Indicates that a job favors the GPU for its inference.
    /// </summary>
    Hot = 2,
}
