/*
 * Builds a tree of USB data for each host controller. Device properties from the USB device
 * enumeration and driver paths from the WMI Win32_SystemDriver query are first loaded into two
 * dictionaries, then each controller's root hub is walked port by port. Hub ports recurse through
 * AddUsbDevices and become nested UsbData nodes, while ports with a device go through AddDevice,
 * which adds port status, speed and descriptor fields. CreateUSBData fills each node from the
 * device dictionary and removes the entry it used, so that dictionary is shared state used up as
 * the walk proceeds. Each root hub yields one UsbDataEx item holding its whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Pairs one root hub's UsbData tree with the item id and UTC collection time under which the
/// collector reports it.
/// </summary>
public class UsbDataEx
{
    public ItemId ItemId { get; init; }
    public DateTimeOffset CollectionTime { get; init; }
    public UsbData Data { get; init; }
}

public interface IUsbRetriever
{
    List<UsbDataEx> GetAllUSBData();
}

public class UsbRetriever(IDtpLog log) : DebugExProperty(log), IUsbRetriever
{
    private readonly IDtpLog  _log = log;

    public List<UsbDataEx> GetAllUSBData()
    {
        // Keyed by device instance id with the default case-sensitive comparer, so the casing of
        // lookup keys matters; CreateUSBData removes entries as it consumes them.
        var usbDevices = new Dictionary<string, DeviceInformation>();
        // Maps driver service name to driver file path, used to fill DriverName from a device's
        // Service.
        var systemDriverList = new Dictionary<string, string>();
        DeviceEnumeration.GetAllDevInfoForEnumerator("USB", usbDevices);
        GetAllSystemDrivers(systemDriverList);

        var data = new List<UsbDataEx>();
        foreach (var controller in USBEnumerationHelper.GetHostControllers())
        {
            var rootHub = controller.GetRootHub();
            // Drops everything from the last backslash and uppercases the rest, so an InstanceID
            // of X\Y\z gives the key X\Y; the id must contain a backslash, or Substring throws.
            var rootHubInstId = rootHub.InstanceID.Substring(0, rootHub.InstanceID.LastIndexOf("\\")).ToUpper();
            // CreateUSBData returns null only after an exception, and in that case the node
            // carries just its instance id.
            var controllerUsbData = CreateUSBData(usbDevices, systemDriverList, rootHubInstId) ?? new UsbData { DeviceInstanceId = rootHubInstId };
            // Root hubs never pass through SetAdditionalUsbDeviceData, so their vendor, product
            // and version come from the first hardware id here.
            SetUsbIdentificationData(controllerUsbData);

            controllerUsbData.PortCount = rootHub.PortCount;
            controllerUsbData.DeviceType = UsbData.Types.UsbDeviceType.UsbHub;
            controllerUsbData.Capability.Add("UsbHub");

            // Fills controllerUsbData.UsbPorts recursively before the item is added, so each item
            // carries the complete subtree.
            AddUsbDevices(usbDevices, systemDriverList, rootHub, controllerUsbData);

            // We need to unique item id
            data.Add(new UsbDataEx
            {
                CollectionTime = DateTime.UtcNow,
                ItemId = new ItemId($"UsbPort_{rootHubInstId}"),
                Data = controllerUsbData
            });
        }

        return data;
    }

    /// <summary>
    /// Maps the port status strings reported by the enumeration helper to the proto enum; AddDevice
    /// matches them case-sensitively and falls back to Unknown for any string not listed.
    /// </summary>
    private readonly IReadOnlyDictionary<string, UsbData.Types.UsbConnectionStatus> _connectionStatus = new Dictionary<string, UsbData.Types.UsbConnectionStatus>
    {
        { "NoDeviceConnected", UsbData.Types.UsbConnectionStatus.NoDeviceConnected },
        { "DeviceConnected", UsbData.Types.UsbConnectionStatus.DeviceConnected },
        { "DeviceFailedEnumeration", UsbData.Types.UsbConnectionStatus.DeviceFailedEnumeration },
        { "DeviceGeneralFailure", UsbData.Types.UsbConnectionStatus.DeviceGeneralFailure },
        { "DeviceCausedOvercurrent", UsbData.Types.UsbConnectionStatus.DeviceCausedOvercurrent },
        { "DeviceNotEnoughPower", UsbData.Types.UsbConnectionStatus.DeviceNotEnoughPower },
        { "DeviceNotEnoughBandwidth", UsbData.Types.UsbConnectionStatus.DeviceNotEnoughBandwidth },
        { "DeviceHubNestedTooDeeply", UsbData.Types.UsbConnectionStatus.DeviceHubNestedTooDeeply },
        { "DeviceInLegacyHub", UsbData.Types.UsbConnectionStatus.DeviceInLegacyHub }
    };

    /// <summary>
    /// Port speed names mapped the same way; the speed chosen from here also drives the power
    /// figure set in SetAdditionalUsbDeviceData.
    /// </summary>
    private readonly IReadOnlyDictionary<string, UsbData.Types.DeviceSpeed> _usbSpeed = new Dictionary<string, UsbData.Types.DeviceSpeed>
    {
        { "UsbLowSpeed", UsbData.Types.DeviceSpeed.UsbLowSpeed },
        { "UsbFullSpeed", UsbData.Types.DeviceSpeed.UsbFullSpeed },
        { "UsbHighSpeed", UsbData.Types.DeviceSpeed.UsbHighSpeed },
        { "UsbSuperSpeed", UsbData.Types.DeviceSpeed.UsbSuperSpeed }
    };

    /// <summary>
    /// Walks one hub's ports depth-first: hub ports become nested UsbData nodes that are filled
    /// before being appended to usbHubData, and other ports go to AddDevice. Recursion depth equals
    /// the hub nesting depth.
    /// </summary>
    private void AddUsbDevices(
        Dictionary<string, DeviceInformation> usbDevices,
        Dictionary<string, string> systemDriverList,
        USBEnumerationHelper.USBHub hub, UsbData usbHubData)
    {
        foreach (var usbPort in hub.GetPorts())
        {
            if (usbPort.IsHub)
            {
                var usbHub = usbPort.GetUsbHub();
                // A port flagged as a hub whose hub cannot be resolved is logged and skipped,
                // leaving no node for that port.
                if (usbHub == null)
                {
                    _log.Error(UsbCollector.ErrorMessage).Debug($"{nameof(AddUsbDevices)}: No USB hub found for {usbPort.PortNumber}.");
                    continue;
                }

                var usbHubInstId = usbHub.InstanceID.Substring(0, usbHub.InstanceID.LastIndexOf("\\")).ToUpper();
                var nestedHubData = CreateUSBData(usbDevices, systemDriverList, usbHubInstId) ?? new UsbData { DeviceInstanceId = usbHubInstId };
                SetUsbIdentificationData(nestedHubData);

                nestedHubData.PortCount = usbHub.PortCount;
                nestedHubData.DeviceType = UsbData.Types.UsbDeviceType.UsbHub;
                nestedHubData.Capability.Add("UsbHub");

                // Nested hubs get no Status or UsbDeviceSpeed, since only AddDevice sets those.
                AddUsbDevices(usbDevices, systemDriverList, usbHub, nestedHubData);
                usbHubData.UsbPorts.Add(nestedHubData);
            }
            else
            {
                AddDevice(usbPort, usbDevices, systemDriverList, usbHubData);
            }
        }
    }

    private void AddDevice(USBEnumerationHelper.USBPort port, Dictionary<string, DeviceInformation> usbDevices,
        Dictionary<string, string> systemDriverList,
        UsbData usbHubData)
    {
        var usbDevice = port.GetDevice();
        // An empty port yields no node at all, so UsbPorts lists only occupied ports and hubs.
        if (usbDevice == null)
        {
            return;
        }

        // Unlike hub keys, the device instance id is used as given, without trimming or
        // uppercasing.
        var portData = CreateUSBData(usbDevices, systemDriverList, usbDevice.DevInstanceID) ?? new UsbData { DeviceInstanceId = usbDevice.DevInstanceID };

        portData.Status = _connectionStatus.TryGetValue(port.Status, out var status) ? status : UsbData.Types.UsbConnectionStatus.Unknown;

        // Speed must be set before SetAdditionalUsbDeviceData, which reads UsbDeviceSpeed to
        // choose the power limit.
        portData.UsbDeviceSpeed = _usbSpeed.TryGetValue(port.Speed, out var speed) ? speed : UsbData.Types.DeviceSpeed.Unknown;

        SetAdditionalUsbDeviceData(portData, usbDevice);
        usbHubData.UsbPorts.Add(portData);
    }

    /// <summary>
    /// Create an instance of <seealso cref="UsbData"/>
    /// </summary>
    /// <param name="usbDevices">USB device list</param>
    /// <param name="systemDriver">System driver list</param>
    /// <param name="deviceInstanceId">Instance Id of device  to be collected</param>
    /// <returns> return instance of USB data</returns>
    private UsbData? CreateUSBData(Dictionary<string, DeviceInformation> usbDevices, Dictionary<string, string> systemDriver, string deviceInstanceId)
    {
        // Returns a node whenever no exception occurs: an unknown id gives a node with only
        // DeviceInstanceId, is logged, and leaves the dictionary unchanged.
        try
        {
            var usbData = new UsbData();
            if (!usbDevices.TryGetValue(deviceInstanceId.ToString(), out var usbDevice))
            {
                _log.Error(UsbCollector.ErrorMessage).Debug($"{nameof(CreateUSBData)}: No USB data found for " + deviceInstanceId + ".");
                usbData.DeviceInstanceId = deviceInstanceId;
                return usbData;
            }

            usbData.DeviceInstanceId = deviceInstanceId;
            usbData.Name = usbDevice.Name;
            usbData.DeviceName = usbDevice.FriendlyName;
            usbData.DriverProvider = usbDevice.DriverProvider;
            usbData.DriverVersion = usbDevice.DriverVersion;
            usbData.Manufacturer = usbDevice.Manufacturer;
            usbData.Description = "Usb";
            usbData.Location = usbDevice.Location;
            usbData.Service = usbDevice.Service;
            // DriverName stays null when the device has no service or the service is not in the
            // Win32_SystemDriver map.
            usbData.DriverName = !string.IsNullOrEmpty(usbDevice.Service) && systemDriver.TryGetValue(usbDevice.Service, out var driverName) ? driverName : null;
            if (usbDevice.HardwareIds != null)
            {
                usbData.HardwareIds.AddRange(usbDevice.HardwareIds);
            }

            usbData.InfName = usbDevice.InfFile;
            usbData.DeviceBusId = usbDevice.PDO;
            // SpecifyKind relabels the value as UTC without shifting it, because
            // Timestamp.FromDateTime rejects DateTime values whose Kind is not Utc.
            usbData.DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(usbDevice.DriverDate, DateTimeKind.Utc));
            usbData.Enumerator = usbDevice.Enumerator;
            usbData.PnpClass = usbDevice.PnPClass;
            usbData.ClassGuid = usbDevice.ClassGuid;
            SetCapability(usbData, usbDevice);
            // Removing the entry means a second lookup of the same id finds nothing and gets the
            // bare node from the not-found branch.
            usbDevices.Remove(deviceInstanceId);

            return usbData;
        }
        catch (Exception ex)
        {
            _log.Error(UsbCollector.ErrorMessage).Debug($"{nameof(CreateUSBData)}: An exception occurred while creating {nameof(deviceInstanceId)} : {ex}");
            // The failed entry is removed too, so a repeat lookup of that id takes the not-found
            // branch.
            usbDevices.Remove(deviceInstanceId);
            return null;
        }
    }

    /// <summary>
    /// Always adds USB, then USBComposite when any compatible id contains the uppercase text
    /// COMPOSITE, then a class name unless PnPClass is empty or equals USB in any casing.
    /// </summary>
    private static void SetCapability(UsbData usbData, DeviceInformation usbDevice)
    {
        usbData.Capability.Add("USB");
        if (usbDevice.CompatibleIds != null)
        {
            if (usbDevice.CompatibleIds.Any(s => s.Contains("COMPOSITE")))
            {
                usbData.Capability.Add("USBComposite");
            }
        }

        if (string.IsNullOrEmpty(usbDevice.PnPClass) || string.Equals(usbDevice.PnPClass, "USB", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        var index = usbDevice.PnPClass.IndexOf("Class");
        // Only a Class found after the first character is cut, e.g. HIDClass becomes HID; a class
        // starting with Class is added unchanged.
        if (index > 0)
        {
            usbData.Capability.Add(usbDevice.PnPClass.Remove(index, 5));
        }
        else
        {
            usbData.Capability.Add(usbDevice.PnPClass);
        }
    }

    /// <summary>
    /// Overlays fields from the USB descriptor: product and manufacturer replace the enumeration
    /// values only when non-empty, while SerialNumber is taken as is.
    /// </summary>
    private void SetAdditionalUsbDeviceData(UsbData usbData, USBEnumerationHelper.USBDevice usbDevice)
    {
        usbData.DeviceType = UsbData.Types.UsbDeviceType.UsbPort;
        usbData.PortNumber = usbDevice.PortNumber;
        usbData.DeviceName = string.IsNullOrEmpty(usbDevice.Product) ? usbData.DeviceName : usbDevice.Product;
        usbData.Manufacturer = string.IsNullOrEmpty(usbDevice.Manufacturer) ? usbData.Manufacturer : usbDevice.Manufacturer;
        usbData.SerialNumber = usbDevice.SerialNumber;
        // IDs are written as four uppercase hex digits, e.g. 1234 becomes 04D2.
        usbData.VendorId = usbDevice.VendorId.ToString("X4");
        usbData.ProductId = usbDevice.ProductId.ToString("X4");
        usbData.DeviceVersion = FormatDeviceVersion(usbDevice.DevVersion);
        // A spec string such as 20 becomes 2.0 and adds the capability USB2, built from its first
        // character only.
        usbData.UsbSpecVersion = string.IsNullOrEmpty(usbDevice.UsbSpecVersion) ? null : usbDevice.UsbSpecVersion.Insert(1, ".");
        if (!string.IsNullOrEmpty(usbDevice.UsbSpecVersion))
        {
            usbData.Capability.Add($"USB{usbDevice.UsbSpecVersion[0]}");
        }
        // Power limit follows speed: 100 mA for low, 900 mA for high or super, and 500 mA for full
        // speed or Unknown.
        usbData.USBMaxBusPowerConsumptionInmA = usbData.UsbDeviceSpeed switch
        {
            UsbData.Types.DeviceSpeed.UsbLowSpeed => 100,
            UsbData.Types.DeviceSpeed.UsbSuperSpeed or UsbData.Types.DeviceSpeed.UsbHighSpeed => 900,
            _ => 500
        };
    }

    /// <summary>
    /// Reads identification only from the first hardware id; a token Extract cannot find yields
    /// null for that field.
    /// </summary>
    private void SetUsbIdentificationData(UsbData usbData)
    {
        if (usbData.HardwareIds == null || usbData.HardwareIds.Count == 0)
        {
            return;
        }

        var hardwareId = usbData.HardwareIds.First();
        // VID_ is tried before VID because VID alone on VID_ABCD would return _ABC.
        usbData.VendorId = Extract(hardwareId, "VID_") ?? Extract(hardwareId, "VID") ?? Extract(hardwareId, "VEN_");
        usbData.ProductId = Extract(hardwareId, "PID_") ?? Extract(hardwareId, "PID");
        usbData.DeviceVersion = FormatDeviceVersion(Extract(hardwareId, "REV_") ?? Extract(hardwareId, "REV"));
    }

    /// <summary>
    /// Turns a four-hex-digit revision into three dotted numbers: the first two digits are read as
    /// one hex number and the last two singly, e.g. 0110 gives 1.1.0 and 1A23 gives 26.2.3. Other
    /// lengths give null, and non-hex characters make int.Parse throw FormatException.
    /// </summary>
    private static string? FormatDeviceVersion(string? deviceRevision)
    {
        if (string.IsNullOrEmpty(deviceRevision) || deviceRevision.Length != 4)
        {
            return null;
        }

        var versionPart = int.Parse(deviceRevision.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        var versionBuilder = new System.Text.StringBuilder($"{versionPart}.");
        versionPart = int.Parse(deviceRevision.Substring(2, 1), System.Globalization.NumberStyles.HexNumber);
        versionBuilder.Append($"{versionPart}.");
        versionPart = int.Parse(deviceRevision.Substring(3, 1), System.Globalization.NumberStyles.HexNumber);
        versionBuilder.Append(versionPart);
        return versionBuilder.ToString();
    }

    /// <summary>
    /// Returns the four characters right after the first occurrence of infoName, e.g. PID_ABCD
    /// gives ABCD, or null when the token is absent or fewer than four characters follow it.
    /// </summary>
    private static string? Extract(string source, string infoName)
    {
        var index = source.IndexOf(infoName);
        if (index < 0)
        {
            return null;
        }

        if (index + infoName.Length + 4 > source.Length)
        {
            return null;
        }

        return source.Substring(index + infoName.Length, 4);
    }

    /// <summary>
    /// Fills the map from the WMI query; a null result is only logged and leaves the map empty, and
    /// a repeated driver Name makes Dictionary.Add throw ArgumentException.
    /// </summary>
    private void GetAllSystemDrivers(Dictionary<string, string> systemDriverList)
    {
        using var collection = new SmarterWmiHelper("Win32_SystemDriver").Get();
        if (collection == null)
        {
            _log.Error(UsbCollector.ErrorMessage).Debug("Unknown error during SystemDriver WMI query");
        }
        else
        {
            foreach (ManagementObject item in collection)
            {
                systemDriverList.Add(item.GetValueOrDefault<string>("Name"), item.GetValueOrDefault<string>("PathName"));
            }
        }
    }
}
