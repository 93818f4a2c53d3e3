namespace Torritix.TechHub.Plugins
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Versioning;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Google.Protobuf.WellKnownTypes;
    using Windows.Devices.Enumeration;

    /// <summary>
    /// A interface to retrieve the worker data.
    /// </summary>
    public interface ICameraRetriever
    {
        /// <summary>
        /// Retrieves camara data.
        /// </summary>
        /// <returns>Camara data</returns>
        [SuppressMessage("Design", "CA1024:Use properties where appropriate", Justification = "This method retrieves data so it cannot be a property.")]
        List<CameraDataEx>? GetAllCameraData();
    }

    /// <summary>
    /// A concrete implementation of the <see cref="ICameraRetriever" /> interface.
    /// </summary>
    /// <seealso cref="ICameraRetriever" />
    public class CameraRetriever : ICameraRetriever
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Driver class GUID passed to DeviceEnumeration for the first lookup.
        /// </summary>
        private readonly Guid CameraGuid = new("{ca3e7ab9-b4c3-4ae6-8251-579ef933890f}");
        /// <summary>
        /// Second driver class GUID; its results are appended after the first class's results.
        /// </summary>
        private readonly Guid ImageGuid = new("{6bdd1fc6-810f-11d0-bec7-08002be2092f}");

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraRetriever" /> class.
        /// </summary>
        public CameraRetriever(IDtpLog log)
        {
            _log = log;
        }

        /// <summary>
        /// Gets all camera data
        /// </summary>
        /// <returns>A object containing camera data.</returns>
        public List<CameraDataEx>? GetAllCameraData()
        {
            // Camera class devices come first in the combined list, then image class devices. A
            // device in both classes appears twice, so duplicate item ids are possible.
            var cameraDataList = GetCameraDataExByDriverClassGuid(CameraGuid);
            var imageDataList = GetCameraDataExByDriverClassGuid(ImageGuid);

            // Never null here, although the interface allows a null result.
            return cameraDataList.Concat(imageDataList).ToList();
        }

        /// <summary>Builds CameraDataEx by specified driver class.</summary>
        /// <param name="guid">A class GUID of driver.</param>
        /// <returns>A list of CameraDataEx corresponding to specified driver class.</returns>
        /// <remarks>
        /// Cannot be unit tested since the underlying methods (called directly or indirectly) to retrieve info are dependent on the system running the unit
        /// test. Only can verify the behavior under exception, but those exceptions are not readily available (without significant changes to the code, which
        /// could also cause exceptions and needs to be safely guarded)
        /// </remarks>
        [ExcludeFromCodeCoverage]
        private List<CameraDataEx> GetCameraDataExByDriverClassGuid(Guid guid)
        {
            List<DeviceEnumeration.DeviceInformation> driverObjs = [];
            List<CameraDataEx> cameraDataList = [];

            // Fills driverObjs in place; the GUID is passed as text in the default "D" format,
            // with no braces.
            DeviceEnumeration.GetAllDevInfoForClassGuid(guid.ToString(), driverObjs);

            _log.Trace($"PNP drivers under class Id {guid}: {driverObjs.Count} device(s): {string.Join(", ", driverObjs.Select(drv => "'" + drv.FriendlyName + "'"))}");

            // Returning early skips the VideoCapture enumeration when this class has no drivers.
            if (driverObjs.Count == 0)
            {
                return cameraDataList;
            }

            // Enumerated again for each class GUID, so a full collection queries VideoCapture
            // devices at most twice.
            List<CameraDeviceInfo> devicesFromInfo = GetValidCameraDevicesInfo();

            _log.Trace($"DeviceClass.VideoCapture devices from Enumeration: {devicesFromInfo.Count} device(s): {string.Join(", ", devicesFromInfo.Select(dev => "'" + dev.Name + "'"))}");

            foreach (DeviceEnumeration.DeviceInformation driverObj in driverObjs)
            {
                // Drivers with no PnP class are silently dropped.
                if (!string.IsNullOrEmpty(driverObj.PnPClass))
                {
                    string? deviceId = driverObj.DeviceId;

                    // Get the device number needed for the backward-compatibility check
                    // ex: '\\?\USB#VID_0C45&PID_67E0&MI_00#8&35A70DE&2&0000#{E5323777-F976-4F5B-9B55-B94699C46E44}\GLOBAL' and we want '"USB#VID_0C45&PID_67E0'
                    string shortId = deviceId?[..Math.Min(deviceId.IndexOf("PID_") + 8, deviceId.Length)];

                    // Called once per driver, before the split into matched devices, so every
                    // entry built from this driver shares the same USB data.
                    UsbData usbDeviceData = GetCameraUSBData(shortId);

                    // Matching is by case-insensitive substring of the instance id, so one driver
                    // may match several VideoCapture entries.
                    List<CameraDeviceInfo> matchDevices = devicesFromInfo.FindAll(dev => dev.DeviceInstanceId.Contains(deviceId!, StringComparison.InvariantCultureIgnoreCase));

                    // With two or more matches, each entry gets its own item id built from the
                    // instance id and panel location, which keeps the ids distinct.
                    if (matchDevices.Count >= 2)
                    {
                        // enumeration of driver returned more than 2 devices from the same deviceInstanceId.
                        // We need a way to differentiate Talon devices
                        _log.Trace($"more than 2 devices match to PNP device Id '{deviceId}'");

                        foreach (var dev in matchDevices)
                        {
                            // Changes the shared driver object; the last matched name stays on it
                            // after the loop.
                            driverObj.Name = dev.Name;
                            // The location may be null, which leaves the id ending in "_".
                            var locationDevice = dev.DeviceInstanceId + "_" + dev.Location;
                            var matchCameraData = CreateCameraDataEx(driverObj, usbDeviceData, locationDevice);

                            if (matchCameraData == null)
                            {
                                _log.Error(CameraCollector.ErrorMessage).Debug($"{nameof(GetAllCameraData)}: failed to get this product {driverObj.PnPClass}, skip to next.");
                                continue;
                            }

                            cameraDataList.Add(matchCameraData);
                        }
                    }
                    else
                    {
                        // With zero or one match, the PnP device id itself is used as the item id
                        // suffix.
                        CameraDataEx? cameraData = CreateCameraDataEx(driverObj, usbDeviceData, driverObj.DeviceId);

                        if (cameraData == null)
                        {
                            _log.Error(CameraCollector.ErrorMessage).Debug($"{nameof(GetAllCameraData)}: failed to get this product {driverObj.PnPClass}, skip to next.");
                            continue;
                        }

                        cameraDataList.Add(cameraData);
                    }
                }
            }

            return cameraDataList;
        }

        /// <summary>Gets CameraDeviceInfos by DeviceClass.VideoCapture.</summary>
        /// <returns>A CameraDeviceInfo corresponding to specific <see cref="DeviceEnumeration" />.</returns>
        /// <remarks>
        /// Cannot be unit tested since the underlying methods (called directly or indirectly) to retrieve info are dependent on the system running the unit test.
        /// Only can verify the behavior under exception, but those exceptions are not readily available (without significant changes to the code, which could
        /// also cause exceptions and needs to be safely guarded)
        /// </remarks>
        [SupportedOSPlatform("windows10.0.17763.0")]
        [ExcludeFromCodeCoverage]
        private List<CameraDeviceInfo> GetValidCameraDevicesInfo()
        {
            DeviceInformationCollection deviceInfoList = default!;
            try
            {
                // Blocks on the async WinRT call, since the collection path is synchronous.
                deviceInfoList = DeviceInformation.FindAllAsync(DeviceClass.VideoCapture).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // An enumeration failure only disables the multi-device split; drivers are still
                // reported one entry each.
                _log.Error(CameraCollector.ErrorMessage).Debug(ex, $"{nameof(GetValidCameraDevicesInfo)}: failures on Windows.Devices.Enumeration");

                return new List<CameraDeviceInfo>();
            }

            return deviceInfoList.Select(dev =>
            {
                // A missing instance id becomes an empty string. This matches a driver only if the
                // driver's device id is also empty.
                string deviceInstanceId = dev.Properties.TryGetValue("System.Devices.DeviceInstanceId", out var instanceId) ? instanceId.ToString()! : string.Empty;
                return new CameraDeviceInfo(
                    deviceInstanceId,
                    dev.EnclosureLocation?.Panel.ToString(),
                    dev.Name);
            }).ToList();
        }

        /// <summary>Gets specific camera PnpData.</summary>
        /// <param name="deviceIdSubstring">A device Id substring.</param>
        /// <returns>A new PnpData corresponding to specific camera performing internal methods..</returns>
        /// <remarks>
        /// Cannot be unit tested since the underlying methods (called directly or indirectly) to retrieve info are dependent on the system running the unit test.
        /// Only can verify the behavior under exception, but those exceptions are not readily available (without significant changes to the code, which could
        /// also cause exceptions and needs to be safely guarded)
        /// </remarks>
        [ExcludeFromCodeCoverage]
        private UsbData GetCameraUSBData(string deviceIdSubstring)
        {
            try
            {
                // These stay 0 and default if the loop finds no device, but in that case the
                // parameterless UsbData is returned instead.
                int maxPowerConsumption = 0;
                USBVersion usbVersion = default;

                // Walk through all USB host controllers
                foreach (var usbController in USBEnumerationHelper.GetHostControllers())
                {
                    // Walk through all ports of the controller's root hub
                    foreach (var port in usbController.GetRootHub().GetPorts())
                    {
                        // Only non-hub ports directly on root hubs are inspected, so devices
                        // behind external hubs are never matched and get empty USB data.
                        if (!port.IsHub)
                        {
                            var device = port.GetDevice();

                            // The following condition isn't ideal/elegant, but something is better than nothing :)
                            if (device != null && device.DevInstanceID.Contains(deviceIdSubstring))
                            {
                                // Speed names map to nominal bus power limits: 100 mA for USB 1.1,
                                // 900 mA for USB 3.0, and 500 mA for anything else, which is
                                // treated as USB 2.0.
                                if (port.Speed == "UsbLowSpeed" || port.Speed == "UsbFullSpeed")
                                {
                                    usbVersion = USBVersion.Usb10;
                                    maxPowerConsumption = 100;
                                }
                                else if (port.Speed == "UsbSuperSpeed")
                                {
                                    usbVersion = USBVersion.Usb30;
                                    maxPowerConsumption = 900;
                                }
                                else
                                {
                                    usbVersion = USBVersion.Usb20;
                                    maxPowerConsumption = 500;
                                }

                                return new UsbData(device.PortNumber, usbVersion, maxPowerConsumption);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any enumeration failure is logged and yields empty USB data rather than failing
                // the camera entry.
                _log.Error(CameraCollector.ErrorMessage).Debug(ex, "Exception Occurred while getting USB Port Info.");
            }

            // All fields stay null or default, so the port, version and power fields are left
            // unset downstream.
            return new UsbData();
        }

        /// <summary>Creates a camera data retrieving from PnpObject values.</summary>
        /// <param name="driverObj">A PnpObject driver.</param>
        /// <param name="usbDeviceData">A PnpData driver.</param>
        /// <param name="deviceId">A device Id.</param>
        /// <returns>A new CameraData and performing internal methods.</returns>
        [ExcludeFromCodeCoverage] // This method requires an input type having field _driver of class PnPObject that does not expose a construction method.
        private CameraDataEx? CreateCameraDataEx(DeviceEnumeration.DeviceInformation driverObj, UsbData usbDeviceData, string deviceId)
        {
            try
            {
                string[] word = [];
                string vendorId = string.Empty, revision = string.Empty;

                // Converting information into required structure.
                string[] hardwareIDs = driverObj.HardwareIds;
                string? s = driverObj.ClassGuid;
                // An empty HardwareIds array throws here; the catch below then turns it into a
                // null result and the driver is skipped.
                string? DriverDeviceLocator = hardwareIDs[0] + "/" + s;

                if (hardwareIDs[0].Contains("VID_"))
                {
                    // Example: "USB\VID_0C45&PID_67E0" splits into ["USB\", "0C45", "PID_67E0"],
                    // so index 1 holds the vendor id.
                    word = $"{hardwareIDs[0]}".Split(new[] { "VID_", "&" }, StringSplitOptions.RemoveEmptyEntries);
                    vendorId = word.Length > 1 ? word[1] : string.Empty;
                }
                else if (hardwareIDs[0].Contains("VEN_"))
                {
                    // The same split applies to PCI style "VEN_" ids when no "VID_" is present.
                    word = $"{hardwareIDs[0]}".Split(new[] { "VEN_", "&" }, StringSplitOptions.RemoveEmptyEntries);
                    vendorId = word.Length > 1 ? word[1] : string.Empty;
                }

                if (hardwareIDs[0].Contains("REV_"))
                {
                    // Index 2 is taken after the split on "REV_" and "&", so the result depends on
                    // where REV_ sits among the parts.
                    word = $"{hardwareIDs[0]}".Split(new[] { "REV_", "&" }, StringSplitOptions.RemoveEmptyEntries);
                    revision = word.Length > 2 ? word[2] : string.Empty;
                }

                CameraDataEx cameraDataEx = new()
                {
                    ItemId = new($"Webcam_{deviceId}"),
                    CollectionTime = DateTimeOffset.UtcNow
                };
                CameraInfo cameraInfo = new()
                {
                    Name = driverObj.Description,
                    Description = "Camera",
                    HardwareID = hardwareIDs[0],
                    DeviceLocator = DriverDeviceLocator,
                    FriendlyName = driverObj.FriendlyName,
                    Manufacturer = driverObj.Manufacturer,
                    DriverVersion = driverObj.DriverVersion,

                    // Collect data from Driver property.
                    InfName = driverObj.InfFile,
                    DriverProvider = driverObj.DriverProvider,

                    // Parse from device id and hardware ids.
                    VendorID = vendorId,
                    DeviceInstanceId = deviceId,
                    Revision = revision,

                    // Collect Timestamp value.
                    DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(driverObj.DriverDate, DateTimeKind.Utc)),
                    ParentPort = usbDeviceData.PortNumber,
                    USBVersion = usbDeviceData.UsbVersion,
                    MaxPowerConsumptionInmA = usbDeviceData.MaxPowerConsumptionInmA,
                };

                // Add capability field related to DriverDeviceLocator field.
                cameraInfo.Capability.Add("Camera");
                cameraInfo.Capability.Add("VideoCapture");
                cameraInfo.Capability.Add("VideoCaptureBaseFilter");

                cameraDataEx.Data = cameraInfo;

                return cameraDataEx;
            }
            catch (Exception ex)
            {
                // Any failure while building one entry is logged, and null is returned so the
                // caller can skip just that device.
                _log.Error(CameraCollector.ErrorMessage).Debug(ex, $"While creating {nameof(CameraDataEx)} by {driverObj.Name} under {driverObj.PnPClass}.");
            }

            return null;
        }

        /// <summary>
        /// Contains CameraDeviceInfo
        /// </summary>
        private record CameraDeviceInfo(string DeviceInstanceId, string? Location, string Name);

        /// <summary>
        /// Contains Usb data
        /// </summary>
        private record UsbData(int? PortNumber = default, USBVersion UsbVersion = default, int? MaxPowerConsumptionInmA = default);
    }
}
