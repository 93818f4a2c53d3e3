using System.Xml.Serialization;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

/// <summary>
/// Provides a readable interface for describing system enclosure identity.
/// </summary>
public interface IWmiSystemEnclosureInfo
{
    #region Public Methods

    /// <summary>
    /// Attempts to pull system enclosure information on the current device.
    /// </summary>
    /// <returns>The system enclosure information for the current device if the device is responding as expected.</returns>
    WmiSystemEnclosureInfo? Discover();

    /// <summary>
    /// Attempts to pull specific system enclosure information on a remote device.
    /// </summary>
    /// <param name="computerName">The host or address of the remote device to query for identity.</param>
    /// <returns>The system enclosure information for the remote device if it responds as expected.</returns>
    WmiSystemEnclosureInfo? Discover(string computerName);

    #endregion
}
