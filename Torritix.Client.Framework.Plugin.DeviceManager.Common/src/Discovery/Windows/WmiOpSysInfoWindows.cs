using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using System.Management;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Windows;

/// <summary>
/// Implements the simple operating system information reader for Windows devices.
/// </summary>
public class WmiOpSysInfoWindows : IWmiOpSysInfo
{
    #region Public Methods

    /// <summary>
    /// Attempts to pull operating system information on the current device by using WMI.
    /// </summary>
    /// <returns>The operating system information for the current device if the device is responding as expected.</returns>
    public WmiOpSysInfo? Discover()
    {
        // "." is the WMI name for the local computer, so local and remote lookups share one query
        // path.
        return Discover(".");
    }

    /// <summary>
    /// Attempts to pull specific operating system information on a remote device.
    /// </summary>
    /// <param name="computerName">The host or address of the remote device to query for identity.</param>
    /// <returns>The operating system information for the remote device if it responds as expected.</returns>
    public WmiOpSysInfo? Discover(string computerName)
    {
        // A using block accepts a null enumerator, so a missing collection does not throw on
        // disposal.
        using (var query = new WmiHelper("root\\cimv2", "Win32_OperatingSystem", computerName))
        using (var enumerator = query.Collection?.GetEnumerator())
        {
            // Only the first instance is read. WMI property names differ from the properties they
            // fill: Caption fills Name, OSArchitecture fills Architecture, and LastBootUpTime
            // fills LastBootTime.
            if (enumerator?.MoveNext() is true)
				return new WmiOpSysInfo
				{
					Name = WmiHelper.GetProp(enumerator.Current, "Caption"),
					Version = WmiHelper.GetProp(enumerator.Current, "Version"),
					SerialNumber = WmiHelper.GetProp(enumerator.Current, "SerialNumber"),
					Organization = WmiHelper.GetProp(enumerator.Current, "Organization"),
					Architecture = WmiHelper.GetProp(enumerator.Current, "OSArchitecture"),
					RegisteredUser = WmiHelper.GetProp(enumerator.Current, "RegisteredUser"),
					InstallDate = WmiHelper.GetDateTime(enumerator.Current, "InstallDate"),
					LastBootTime = WmiHelper.GetDateTime(enumerator.Current, "LastBootUpTime")
				};
        }

        // Reached when the collection is null or empty.
        return null;
    }

    #endregion
}
