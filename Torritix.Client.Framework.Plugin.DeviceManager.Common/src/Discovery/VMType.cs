namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;

/// <summary>
/// Enumeration for the VM type supported on this platform.
/// </summary>
public enum VMType
{
    /// <summary>
    /// The none
    /// </summary>
    None,
    /// <summary>
    /// The hyper v
    /// </summary>
    HyperV,
    /// <summary>
    /// The v mware
    /// </summary>
    VMWare,
    /// <summary>
    /// The v box
    /// </summary>
    VBox,
    /// <summary>
    /// The other
    /// </summary>
    Other
}
