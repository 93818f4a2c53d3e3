namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;

/// <summary>
/// Enumeration for the Machine Type supported for Windows
/// </summary>
public enum MachineType
{
    /// <summary>
    /// The mobile workstation
    /// </summary>
    MobileWorkstation,
    /// <summary>
    /// Desktop or tower workstation
    /// </summary>
    Workstation,
    /// <summary>
    /// The server
    /// </summary>
    Server,
    /// <summary>
    /// The virtual
    /// </summary>
    Virtual,
    /// <summary>
    /// The unknown
    /// </summary>
    Unknown
}
