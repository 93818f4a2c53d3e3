using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using System.Management;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Windows;

/// <summary>
/// Implements the simple system enclosure identity reader for Windows devices.
/// </summary>
public class WmiSystemEnclosureInfoWindows : IWmiSystemEnclosureInfo
{
    #region Public Methods

    /// <summary>
    /// Attempts to pull SystemEnclosureInfo information on the current device by using WMI.
    /// </summary>
    /// <returns>The SystemEnclosure information for the current device if the device is responding as expected.</returns>
    public WmiSystemEnclosureInfo? Discover()
    {
        // "." is the WMI name for the local computer, so local and remote lookups share one query
        // path.
        return Discover(".");
    }

    /// <summary>
    /// Attempts to pull specific Win32 SystemEnclosureClass information on a remote device.
    /// </summary>
    /// <param name="computerName">The host or address of the remote device to query for identity.</param>
    /// <returns>The SystemEnclosure information for the remote device if it responds as expected.</returns>
    public WmiSystemEnclosureInfo? Discover(string computerName)
    {
        // A using block accepts a null enumerator, so a missing collection does not throw on
        // disposal.
        using (var query = new WmiHelper("root\\cimv2", "Win32_SystemEnclosure", computerName))
        using (var enumerator = query.Collection?.GetEnumerator())
        {
            // Only the first Win32_SystemEnclosure instance is read, and any further enclosures
            // are ignored.
            if (enumerator?.MoveNext() is true)
				return new WmiSystemEnclosureInfo
				{
					SMBIOSAssetTag = WmiHelper.GetProp(enumerator.Current, "SMBIOSAssetTag"),
					SerialNumber = WmiHelper.GetProp(enumerator.Current, "SerialNumber")
				};
        }

        // Reached when the collection is null or holds no instances.
        return null;
    }

    #endregion
}
