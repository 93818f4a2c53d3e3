namespace Torritix.TechHub.Plugins;

using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

/// <summary>
/// Definition of ITouchPadRetriever.
/// </summary>
public interface ITouchPadRetriever
{
    /// <summary>
    /// Gets the Touchpad information.
    /// </summary>
    /// <returns>The Touchpad information, enhanced with retrieval metadata, or <see langword="null"/> when no Touchpad is present.</returns>
    List<TouchPadInfoEx>? GetTouchPadInfo();
}

/// <summary>
/// Retrieves TouchPad info from the system.
/// </summary>
public class TouchPadRetriever: DebugExProperty, ITouchPadRetriever
{
    private readonly IDtpLog _log;
    private const string HIDClassGuid = "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";
    private const string MouseGUID = "{4d36e96f-e325-11ce-bfc1-08002be10318}";

    /// <summary>
    /// Initializes a new instance of the <see cref="TouchPadRetriever"/> class.
    /// </summary>
    /// <param name="log">An instance of <see cref="IDtpLog"/>.</param>
    public TouchPadRetriever(IDtpLog log)
        : base(log)
    {
        _log = log;
    }

    /// <summary>
    /// Gets the TouchPad information.
    /// </summary>
    /// <returns>The TouchPad information, enhanced with retrieval metadata, or <see langword="null"/> when no TouchPad is present.</returns>
    public List<TouchPadInfoEx>? GetTouchPadInfo()
    {
        List<DeviceInformation> allDevInfoList = [];

        // The HID class is searched first; the mouse class is only a fallback when HID yields no
        // touchpad.
        DeviceEnumeration.GetAllDevInfoForClassGuid(HIDClassGuid, allDevInfoList);
        var touchPadDevices = GetTouchPadDevices(allDevInfoList);

        // if no touchPad device found, try to get Mouse GUID touchpad devices
        if (touchPadDevices?.Count is not > 0)
        {
            // The mouse-class devices are appended to the same list, so the second filter runs
            // over the HID devices and the mouse devices together.
            DeviceEnumeration.GetAllDevInfoForClassGuid(MouseGUID, allDevInfoList);
            touchPadDevices = GetTouchPadDevices(allDevInfoList);

            // Null is returned instead of an empty list so that the collector can tell that no
            // touchpad is present.
            if (touchPadDevices?.Count is not > 0)
            {
                return null;
            }
        }

        // After the checks above, touchPadDevices has at least one entry here.
        var touchPadInfos = new List<TouchPadInfoEx>(touchPadDevices.Count);

        foreach (DeviceInformation? touchPad in touchPadDevices)
        {
            var instanceId = touchPad.DeviceId;
            // Only the first hardware id is reported and searched for a vendor; a device with an
            // empty HardwareIds list would throw here.
            var hardwareId = touchPad.HardwareIds[0];
            // "VEN_" is tried before "VID_"; when neither yields a value, VendorId becomes an
            // empty string rather than null.
            var vid = Extract(hardwareId, "VEN_", '&') ?? Extract(hardwareId, "VID_", '&') ?? string.Empty;

            touchPadInfos.Add(new TouchPadInfoEx
            {
                ItemId = new ItemId($"TouchPad_{instanceId}"),
                CollectionTime = DateTimeOffset.UtcNow,
                Data = new TouchPadInfo
                {
                    DeviceInstanceId = instanceId,
                    Name = touchPad.Name,
                    Description = "Touchpad",
                    HardwareId = hardwareId,
                    Manufacturer = touchPad.Manufacturer,
                    DriverVersion = touchPad.DriverVersion,
                    DriverProvider = touchPad.DriverProvider,
                    InfName = touchPad.InfFile,
                    DriverDate = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(DateTime.SpecifyKind(touchPad.DriverDate, DateTimeKind.Utc)),
                    VendorId = vid,
                    Capability = { "TouchPad" },
                },
            });
        }

        return touchPadInfos;
    }

    // fromString = "VEN_04F3&DEV_3140&SUBSYS_09311028", searchTerm = "VEN_", delim = '&' => "04F3"
    // fromString = "HID_DEVICE_UP:000D_U:0005", searchTerm = "VID_", delim = '&' => null
    private static string? Extract(string source, string searchTerm, char delimiter)
    {
        int startIndex = source.IndexOf(searchTerm);
        if (startIndex >= 0)
        {
            startIndex += searchTerm.Length;
            var endIndex = source.IndexOf(delimiter, startIndex);
            // A missing delimiter makes IndexOf return -1, which is below startIndex; a term with
            // no following delimiter, such as "VEN_04F3" at the end of the string, therefore
            // yields null.
            if (endIndex < startIndex)
            {
                return null;
            }

            return source[startIndex..endIndex];
        }

        return null;
    }

    /// <summary>
    /// Gets all TouchPad devices found in the <paramref name="devicesInfo"/> list.
    /// </summary>
    /// <param name="devicesInfo">A List<DeviceInformation> of all devices.</param>
    /// <returns> List of TouchPad devices.</returns>
    private static List<DeviceInformation> GetTouchPadDevices(List<DeviceInformation> devicesInfo)
    {
        // A device matches on a name or description keyword, or on the exact hardware id
        // "HID_DEVICE_UP:000D_U:0005", compared ignoring case.
        return devicesInfo.Where(o => o.Name.Contains("touch pad", StringComparison.OrdinalIgnoreCase)
                                   || o.Description.Contains("touch pad", StringComparison.OrdinalIgnoreCase)
                                   || o.Name.Contains("touchpad", StringComparison.OrdinalIgnoreCase)
                                   || o.Description.Contains("touchpad", StringComparison.OrdinalIgnoreCase)
                                   || o.Name.Contains("tpfhid", StringComparison.OrdinalIgnoreCase)
                                   || o.Description.Contains("tpfhid", StringComparison.OrdinalIgnoreCase)
                                   || o.HardwareIds.Any(hw => string.Equals(hw, "HID_DEVICE_UP:000D_U:0005", StringComparison.OrdinalIgnoreCase))
                          ).ToList();
    }
}
