using System.Xml.Serialization;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

/// <summary>
/// Provides a readable interface for describing OS versions.
/// </summary>
public interface IWmiOpSysInfo
{
    #region Public Methods

    /// <summary>
    /// Attempts to pull operating system information on the current device.
    /// </summary>
    /// <returns>The operating system information for the current device if the device is responding as expected.</returns>
    WmiOpSysInfo? Discover();

    /// <summary>
    /// Attempts to pull specific operating system information on a remote device.
    /// </summary>
    /// <param name="computerName">The host or address of the remote device to query for identity.</param>
    /// <returns>The operating system information for the remote device if it responds as expected.</returns>
    WmiOpSysInfo? Discover(string computerName);

    #endregion
}
