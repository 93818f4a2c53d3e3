namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

/// <summary>
/// Provides a pluggable access point to BIOS identity discovery.
/// </summary>
public interface IWmiBiosInfo
{
    #region Public Methods

    /// <summary>
    /// Attempts to pull bios information on the current device.
    /// </summary>
    /// <returns>The bios information for the current device if the device is responding as expected.</returns>
    WmiBiosInfo? Discover();

    /// <summary>
    /// Attempts to pull specific bios information on a remote device.
    /// </summary>
    /// <param name="computerName">The host or address of the remote device to query for identity.</param>
    /// <returns>The bios information for the remote device if it responds as expected.</returns>
    WmiBiosInfo? Discover(string computerName);

    #endregion
}
