using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;
using System.Management;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Windows;

/// <summary>
/// Windows implementation of the system board identity query.
/// </summary>
internal class WmiBaseBoardInfoWindows : IWmiBaseBoardInfo
{
    #region Public Methods

    /// <summary>
    /// Attempts to pull system board information on the current device by using WMI.
    /// </summary>
    /// <returns>The system board information for the current device when the system board class is available.</returns>
    public WmiBaseBoardInfo? Discover()
    {
        // "." is the WMI name for the local computer, so the local lookup runs through the same
        // query path as a remote one.
        return Discover(".");
    }

    /// <summary>
    /// Attempts to pull specific system board information on a remote device by using WMI.
    /// </summary>
    /// <param name="computerName">The host or IP address of the remote device to query.</param>
    /// <returns>The system board information for the target device when the system board class responds successfully.</returns>
    public WmiBaseBoardInfo? Discover(string computerName)
    {
        // A using block accepts a null enumerator, so a missing collection does not throw here.
        using (var query = new WmiHelper("root\\cimv2", "Win32_BaseBoard", computerName))
        using (var enumerator = query.Collection?.GetEnumerator())
        {
            // Only the first Win32_BaseBoard instance is read, and any further instances are
            // ignored.
            if (enumerator?.MoveNext() == true)
				return new WmiBaseBoardInfo()
				{
					Manufacturer = WmiHelper.GetProp(enumerator.Current, "Manufacturer"),
					SerialNumber = WmiHelper.GetProp(enumerator.Current, "SerialNumber")
				};
        }

        // Reached when the collection is null or holds no instances.
        return null;
    }

    #endregion
}
