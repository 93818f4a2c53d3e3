/*
 * Lists the devices in the Bluetooth setup class, keeps those whose device ID starts with one of
 * several bus prefixes, and turns each one into a ConnectedBluetoothStaticDataEx record with an
 * ItemId and a collection time. GetAllConnectedBluetoothData drives the work: it filters the list,
 * reads the local radio once through GetBluetoothRadioData, then calls CreateBluetoothDataEx for
 * each device. Every record therefore carries the same radio MAC, company identifier and 64-bit
 * address. Exceptions inside GetBluetoothRadioData and CreateBluetoothDataEx are caught and
 * logged; they give a zeroed radio record or a skipped device.
 */
using System.Runtime.InteropServices;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32.SafeHandles;
using static PInvoke.GetBluetoothRadioInfo;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Holds one device's static Bluetooth data together with the ItemId and UTC time it was collected
/// under.
/// </summary>
public class ConnectedBluetoothStaticDataEx
{
    public required ItemId ItemId { get; init; }

    public required DateTimeOffset CollectionTime { get; init; }

    public required ConnectedBluetoothStaticData Data { get; init; }
}

public interface IConnectedBluetoothRetriever
{
    public List<ConnectedBluetoothStaticDataEx> GetAllConnectedBluetoothData();
}

// This class will retrieve for:
// Connected bluetooth devices
public class ConnectedBluetoothRetriever : DebugExProperty, IConnectedBluetoothRetriever
{
    // https://learn.microsoft.com/en-gb/windows-hardware/drivers/install/system-defined-device-setup-classes-available-to-vendors
    private const string BluetoothGuid = "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}";

    /// <summary>
    /// Logged at error level for every failure; the details go to the chained debug call.
    /// </summary>
    private const string CollectorFailure = "Failure during the collection of Bluetooth information.";

    private readonly IDtpLog _log;

    public ConnectedBluetoothRetriever(IDtpLog log)
        : base(log) =>
        _log = log;

    /// <summary>
    /// Returns null, not an empty list, when no device passes the prefix filter, so callers must
    /// check for null. If the radio cannot be read, a zeroed radio record is used and the devices
    /// are still reported.
    /// </summary>
    public List<ConnectedBluetoothStaticDataEx> GetAllConnectedBluetoothData()
    {
        var devicesInfo = new List<DeviceInformation>();
        // The helper fills the supplied list in place.
        DeviceEnumeration.GetAllDevInfoForClassGuid(BluetoothGuid, devicesInfo);

        // List of connected bluetooth device
        var thisProductDevicesInfo = GetAllConnectedBluetoothDevice(devicesInfo);

        // "is null or 0" catches both a null list and an empty one.
        if (thisProductDevicesInfo?.Count is null or 0)
        {
            return null;
        }

        BluetoothRadioData bluetoothRadioData = GetBluetoothRadioData();

        if (bluetoothRadioData is null)
        {
            _log.Error(CollectorFailure)
                .Debug($"GetAllConnectedBluetoothData: Failed to get Bluetooth radio data.");
            bluetoothRadioData = new BluetoothRadioData(string.Empty, 0, false, false, 0);
        }

        // The list is sized for every device, but it may end up shorter because devices that fail
        // are skipped.
        var result = new List<ConnectedBluetoothStaticDataEx>(thisProductDevicesInfo.Count);

        foreach (DeviceInformation device in thisProductDevicesInfo)
        {
            ConnectedBluetoothStaticDataEx deviceData = CreateBluetoothDataEx(device, bluetoothRadioData);

            if (deviceData is null)
            {
                _log.Error(CollectorFailure)
                    .Debug($"GetAllConnectedBluetoothData: Fail to get this product, skip to next.");
                continue;
            }

            result.Add(deviceData);
        }

        return result;
    }

    /// <summary>
    /// Opens the first radio found and reads its info, then formats its address as a MAC string. It
    /// also runs one search for connected devices. A failed info call or any exception gives the
    /// zeroed record: empty MAC, all-zero numbers and both flags false.
    /// </summary>
    public BluetoothRadioData GetBluetoothRadioData()
    {
        try
        {
            string macAddress = string.Empty;
            ulong radioAddress = 0;

            // Both the find handle and the radio handle are disposed when the method leaves this
            // scope. Only the first radio is looked at.
            using var radioFind = BluetoothFindFirstRadio(new BluetoothFindRadioParams(), out SafeFileHandle radio);
            using SafeFileHandle radioHandle = radio;

            BluetoothRadioInfo radioInfo = new BluetoothRadioInfo
                                           {
                                               RadioInfoSize = (uint)Marshal.SizeOf(typeof(BluetoothRadioInfo))
                                           };

            // A nonzero Win32 return code means the call failed. RadioInfoSize must be set before
            // the call so the API accepts the struct.
            if (BluetoothGetRadioInfo(radioHandle, ref radioInfo) is not 0)
            {
                return new BluetoothRadioData(string.Empty, 0, false, false, 0);
            }

            radioAddress = radioInfo.Address;
            // For example, address 0x001A7DDA7113 formats as "001A7DDA7113". The loop inserts ":"
            // at 2, 5, 8, 11 and 14, each insert moving the later text right, which gives
            // "00:1A:7D:DA:71:13". The loop stops at 17, which is the new length.
            macAddress = radioAddress.ToString($"X{12}");
            for (int i = 2; i < macAddress.Length; i += 3)
            {
                macAddress = macAddress.Insert(i, ":");
            }

            // Asks only for devices that are already connected, with no inquiry and a zero
            // timeout, so the search does not scan for new devices.
            var btDevSearch = new BluetoothDeviceSearchParams
                              {
                                  SearchParamSize = (uint)Marshal.SizeOf(typeof(BluetoothDeviceSearchParams)),
                                  FReturnAuthenticated = false,
                                  FReturnRemembered = false,
                                  FReturnConnected = true,
                                  FReturnUnknown = false,
                                  FIssueInquiry = false,
                                  CTimeoutMultiplier = 0
                              };

            BluetoothDeviceInfo deviceInfo = default;
            deviceInfo.DeviceInfoSize = (uint)Marshal.SizeOf(typeof(BluetoothDeviceInfo));

            // A nonzero handle means at least one connected device was found. The handle is closed
            // at once and only serves as the RadioConnected flag.
            nint searchHandler = BluetoothFindFirstDevice(ref btDevSearch, ref deviceInfo);
            if (searchHandler != nint.Zero)
                _ = BluetoothDynamicRetriever.BluetoothFindDeviceClose(searchHandler);

            // RadioOn is true here simply because the radio info was read successfully.
            return new BluetoothRadioData(macAddress, radioInfo.Manufacturer, true, searchHandler != nint.Zero,
                                          radioAddress);
        }
        catch (Exception ex)
        {
            _log.Error(CollectorFailure).Debug(ex, $"GetBluetoothRadioData: Failed to get Bluetooth radio data.");
            return new BluetoothRadioData(string.Empty, 0, false, false, 0);
        }
    }

    /// <summary>
    /// Maps one device to a record, taking VID, PID and instance IDs from its first hardware ID. It
    /// returns null on any exception, for example when HardwareIds is empty, and the caller skips
    /// that device.
    /// </summary>
    private ConnectedBluetoothStaticDataEx CreateBluetoothDataEx(DeviceInformation deviceObj,
                                                                 BluetoothRadioData bluetoothRadioData)
    {
        try
        {
            string vendorId = string.Empty;
            string productId = string.Empty;

            DateTime driverDate = deviceObj.DriverDate;

            // Use the first hardware ID
            string hardwareIds = deviceObj.HardwareIds[0];

            string productName = deviceObj.Description;

            string deviceInstanceId = deviceObj.DeviceId;

            // Separate the hardware IDs based on the VID, PID, and REV
            string[] stringSeparators = Array.Empty<string>();

            // The instance ID is taken from the hardware ID only when the device has none of its
            // own. Each Split takes element 1, the text between the marker and the next "&". For
            // "USB\VID_1234&PID_5678&REV_0001", splitting on "VID_" and "&" gives ["USB\", "1234",
            // "PID_5678", "REV_0001"], so vendorId is "1234".
            if (string.IsNullOrWhiteSpace(deviceInstanceId) && hardwareIds.Contains("DEV_"))
            {
                stringSeparators = hardwareIds.Split(["DEV_", "&"], StringSplitOptions.RemoveEmptyEntries);
                deviceInstanceId = stringSeparators.Length > 1 ? stringSeparators[1] : string.Empty;
            }

            if (hardwareIds.Contains("VID_"))
            {
                stringSeparators = hardwareIds.Split(["VID_", "&"], StringSplitOptions.RemoveEmptyEntries);
                vendorId = stringSeparators.Length > 1 ? stringSeparators[1] : string.Empty;
            }
            else if (string.IsNullOrWhiteSpace(vendorId) && hardwareIds.Contains("VEN_"))
            {
                // VEN_ is used only when the hardware ID has no VID_.
                stringSeparators = hardwareIds.Split(["VEN_", "&"], StringSplitOptions.RemoveEmptyEntries);
                vendorId = stringSeparators.Length > 1 ? stringSeparators[1] : string.Empty;
            }

            // For the same example, splitting on "PID_" and "&" gives ["USB\VID_1234", "5678",
            // "REV_0001"], so productId is "5678".
            if (hardwareIds.Contains("PID_"))
            {
                stringSeparators = hardwareIds.Split(["PID_", "&"], StringSplitOptions.RemoveEmptyEntries);
                productId = stringSeparators.Length > 1 ? stringSeparators[1] : string.Empty;
            }

            // Driver name
            var driverName = string.IsNullOrEmpty(deviceObj.Service) ? null : WmiQueryHelper.QuerySystemDriverProperty(deviceObj.Service);

            // The ItemId comes from the instance ID, so devices with the same or an empty instance
            // ID get the same ItemId. SpecifyKind marks the driver date as UTC without shifting
            // its value.
            return new ConnectedBluetoothStaticDataEx
                   {
                       ItemId = new ItemId($"ConnectedBluetooth_{deviceInstanceId}"),
                       CollectionTime = DateTimeOffset.UtcNow,
                       Data = new ConnectedBluetoothStaticData
                              {
                                  ConnectedBluetoothInfo = new BluetoothStaticInfo
                                                           {
                                                               Name = productName,
                                                               Description = "Connected Bluetooth",
                                                               Manufacturer = deviceObj.Manufacturer,
                                                               HardwareIds = hardwareIds,
                                                               ClassGuid = deviceObj.ClassGuid,
                                                               CompanyIdentifier = bluetoothRadioData.Manufacturer,
                                                               DriverVersion = deviceObj.DriverVersion,
                                                               InfName = deviceObj.InfFile,
                                                               DriverProvider = deviceObj.DriverProvider,
                                                               VendorId = vendorId,
                                                               DeviceInstanceId = deviceInstanceId,
                                                               ProductId = productId,
                                                               DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(deviceObj.DriverDate, DateTimeKind.Utc)),
                                                               Service = deviceObj.Service,
                                                               DriverName = driverName,
                                                               BthPort64Address = bluetoothRadioData.Port64Address,
                                                               MacAddress = bluetoothRadioData.MacAddress
                                                           }
                              }
                   };
        }
        catch (Exception ex)
        {
            // Returning null makes the caller log the failure and move on to the next device.
            _log.Error(CollectorFailure).Debug(ex, $"Creating ConnectedBluetoothStaticDataEx");
            return null;
        }
    }

    // Get connected bluetooth devices
    private static List<DeviceInformation> GetAllConnectedBluetoothDevice(List<DeviceInformation> devicesInfo)
    {
        // Keeps devices whose ID starts, ignoring case, with USB, BTH (which also covers BTHLE),
        // QCA or IBTPCIBUS.
        return devicesInfo.Where(
                             // Filtering function
                             o => o.DeviceId.StartsWith("USB", StringComparison.OrdinalIgnoreCase) || o.DeviceId.StartsWith("BTHLE", StringComparison.OrdinalIgnoreCase) ||
                                  o.DeviceId.StartsWith("BTH", StringComparison.OrdinalIgnoreCase) ||
                                  o.DeviceId.StartsWith("QCA", StringComparison.OrdinalIgnoreCase) ||
                                  o.DeviceId.StartsWith("IBTPCIBUS", StringComparison.OrdinalIgnoreCase))
                         .ToList();
    }

    /// <summary>
    /// Radio details that are shared by every device record. Port64Address is the raw radio
    /// address, and MacAddress is the same address as colon-separated hex.
    /// </summary>
    public record BluetoothRadioData(string MacAddress,
                                     ushort Manufacturer,
                                     bool RadioOn,
                                     bool RadioConnected,
                                     ulong Port64Address);
}
