using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using System.Management;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Windows;

/// <summary>
/// Windows implementation of the BIOS identity query.
/// </summary>
internal class WmiBiosInfoWindows : IWmiBiosInfo
{
    #region Public Methods

    /// <summary>
    /// Attempts to pull bios information on the current device by using WMI.
    /// </summary>
    /// <returns>The bios information for the current device when the BIOS class is available.</returns>
    public WmiBiosInfo? Discover()
    {
        return Discover(".");
    }

    /// <summary>
    /// Attempts to pull specific bios information on a remote device by using WMI.
    /// </summary>
    /// <param name="computerName">The host or IP address of the remote device to query.</param>
    /// <returns>The bios information for the target device when the BIOS class responds successfully.</returns>
    public WmiBiosInfo? Discover(string computerName)
    {
        using (var query = new WmiHelper("root\\cimv2", "Win32_BIOS", computerName))
        using (var enumerator = query.Collection?.GetEnumerator())
        {
            // Only the first Win32_BIOS instance is read; SMBIOSBIOSVersion fills SMBiosVersion.
            if (enumerator?.MoveNext() == true)
				return new WmiBiosInfo()
				{
					Name = WmiHelper.GetProp(enumerator.Current, "Name"),
					Manufacturer = WmiHelper.GetProp(enumerator.Current, "Manufacturer"),
					SerialNumber = WmiHelper.GetProp(enumerator.Current, "SerialNumber"),
					Version = WmiHelper.GetProp(enumerator.Current, "Version"),
					SMBiosVersion = WmiHelper.GetProp(enumerator.Current, "SMBIOSBIOSVersion")
				};
        }

        // Reached when the collection is null or holds no instances.
        return null;
    }

    #endregion
}
