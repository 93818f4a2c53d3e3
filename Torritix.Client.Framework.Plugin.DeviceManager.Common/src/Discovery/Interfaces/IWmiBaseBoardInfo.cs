using System.Xml.Serialization;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

/// <summary>
/// Provides a pluggable access point to platform capability discovery.
/// </summary>
public interface IWmiBaseBoardInfo
{
    #region Methods

    /// <summary>
    /// Attempts to pull system board information on the current device.
    /// </summary>
    /// <returns>The system board information for the current device.</returns>
    WmiBaseBoardInfo? Discover();

    /// <summary>
    /// Attempts to pull specific system board information on a remote device.
    /// </summary>
    /// <param name="computerName">The host or address of the remote device to query for identity.</param>
    /// <returns>
    /// The system board information for the remote device.
    /// </returns>
    WmiBaseBoardInfo? Discover(string computerName);

    #endregion
}
