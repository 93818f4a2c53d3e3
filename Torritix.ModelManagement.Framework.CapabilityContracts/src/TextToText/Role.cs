namespace Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;

/// <summary>
/// The message Role enum.
/// </summary>
public enum Role
{
    /// <summary>
    /// Messages from the user.
    /// </summary>
    User = 1,

    /// <summary>
    /// Messages from the assistant.
    /// </summary>
    Assistant = 2,

    /// <summary>
    /// Messages from the system.
    /// </summary>
    System = 3
}
