/*
 * Builds one PeripheralInfoEx snapshot covering Bluetooth, monitor, audio, camera, keyboard,
 * mouse, printer and USB peripherals, tagging each entry as internal, external, virtual or
 * unknown. The system device list is read once in the constructor and kept in allDevices, and
 * every GetDeviceConnection lookup searches that cached list, so a device that appears later is
 * reported as unknown until a new instance is created. Each category retriever runs in its own try
 * block, so a failure is logged and leaves only that category empty while the others continue. USB
 * entries are then expanded into a nested UsbPeripheralData tree, and only after that are their
 * raw UsbData port lists cleared.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    public class PeripheralRetriever : DebugExProperty, IPeripheralRetriever
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Cached device set that GetDeviceConnection matches against by instance id or name; the
        /// constructor replaces this initial empty list.
        /// </summary>
        private List<Device> allDevices = new List<Device>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PeripheralRetriever"/> class.
        /// </summary>
        /// <param name="log">The log.</param>
        public PeripheralRetriever(IDtpLog log) : base(log) 
        {
            // ToList enumerates the devices once here, so every lookup made through this instance
            // sees the same device set.
            allDevices = DeviceManagement.GetDevices("", null).ToList();
            _log = log;
        }

        /// <summary>
        /// This method gets a list of all information for each type of peripheral.
        /// </summary>
        /// <returns></returns>
        public List<PeripheralInfoEx> GetAllPeripheralData()
        {
            // The result holds exactly one element, the combined snapshot built below.
            List<PeripheralInfoEx> peripheralData = new List<PeripheralInfoEx>();
            peripheralData.Add(CreatePeripheralInformation());
            return peripheralData;
        }

        /// <summary>
        /// Creates the peripheral information.
        /// </summary>
        /// <returns></returns>
        private PeripheralInfoEx CreatePeripheralInformation()
        {
            //Bluetooth Connected
            List<ConnectedBluetoothPeripheralData> listConnectedBluetooth = new List<ConnectedBluetoothPeripheralData>();

            // Each category follows the same pattern. An exception from the retriever, or from any
            // element during the projection, is caught before the assignment, so that category
            // keeps its empty list.
            try
            {
                List<ConnectedBluetoothStaticDataEx>? responseConnectedBluetooth = new ConnectedBluetoothRetriever(_log).GetAllConnectedBluetoothData();

                // A null response keeps the empty list instead of failing.
                if (responseConnectedBluetooth != null)
                {
                    // The connection type comes from the instance id nested in
                    // ConnectedBluetoothInfo.
                    listConnectedBluetooth = responseConnectedBluetooth.Select(bluetooth => new ConnectedBluetoothPeripheralData
                    {                        
                        ConnectedBluetoothStaticData = bluetooth.Data,
                        ConnectionType = GetDeviceConnection(bluetooth.Data.ConnectedBluetoothInfo.DeviceInstanceId)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                // The Error message is generic; the exception and the retriever name are passed
                // only to the chained Debug call.
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(ConnectedBluetoothRetriever)}: Fail to get this product, skip to next.");
            }

            //Monitor
            List<MonitorPeripheralData> listMonitor = new List<MonitorPeripheralData>();
            try
            {
                List<IMonitorInfoRetriever.MonitorInfoRaisedEventArgs>? responseMonitor = new MonitorInfoRetriever(null, _log).GetAllMonitors();

                if (responseMonitor != null)
                {
                    // Monitors are matched by DeviceKey, so a match needs DeviceKey to equal a
                    // cached device's instance id or name.
                    listMonitor = responseMonitor.Select(monitor => new MonitorPeripheralData
                    {
                        MonitorInfo = monitor.Info,                        
                        ConnectionType = GetDeviceConnection(monitor.Info.DeviceKey)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(MonitorInfoRetriever)}: Fail to get this product, skip to next.");
            }

            //Audio InputOutput
            List<AudioInputOutputPeripheralData> listAudioInputOutput = new List<AudioInputOutputPeripheralData>();
            try
            {
                List<AudioInputOutputDataEx>? responseAudioInputOutput = new AudioInputOutputRetriever(_log).GetAllAudioInputOutputData();

                if (responseAudioInputOutput != null)
                {
                    // Audio entries are matched by their DeviceInstanceId.
                    listAudioInputOutput = responseAudioInputOutput.Select(audio => new AudioInputOutputPeripheralData
                    {                        
                        AudioInputOutputInfo = audio.Data,
                        ConnectionType = GetDeviceConnection(audio.Data.DeviceInstanceId)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(AudioInputOutputRetriever)}: Fail to get this product, skip to next.");
            }

            //Camera
            List<CameraPeripheralData> listCamera = new List<CameraPeripheralData>();
            try
            {
                List<CameraDataEx>? responseCamera = new CameraRetriever(_log).GetAllCameraData();

                if (responseCamera != null)
                {
                    listCamera = responseCamera.Select(camera => new CameraPeripheralData
                    {                        
                        CameraInfo = camera.Data,
                        ConnectionType = GetDeviceConnection(camera.Data.DeviceInstanceId)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(CameraRetriever)}: Fail to get this product, skip to next.");
            }

            //Keyboard
            List<KeyboardPeripheralData> listKeyboard = new List<KeyboardPeripheralData>();

            try
            {
                List<KeyboardDataEx>? responseKeyboard = new KeyboardRetriever(_log).GetAllKeyboardData();

                if (responseKeyboard != null)
                {
                    // Keyboards, like mice below, are matched by DeviceID instead of
                    // DeviceInstanceId.
                    listKeyboard = responseKeyboard.Select(keyboard => new KeyboardPeripheralData
                    {                        
                        KeyboardData = keyboard.Data,
                        ConnectionType = GetDeviceConnection(keyboard.Data.DeviceID)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(KeyboardRetriever)}: Fail to get this product, skip to next.");
            }

            //Mouse
            List<MousePeripheralData> listMouse = new List<MousePeripheralData>();
            try
            {
                List<MouseDataEx>? responseMouse = new MouseRetriever(_log).GetAllMouseData();

                if (responseMouse != null)
                {
                    listMouse = responseMouse.Select(mouse => new MousePeripheralData
                    {                        
                        MouseData = mouse.Data,
                        ConnectionType = GetDeviceConnection(mouse.Data.DeviceID)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(MouseRetriever)}: Fail to get this product, skip to next.");
            }

            //Printer
            List<PrinterPeripheralData> listPrinter = new List<PrinterPeripheralData>();
            try
            {
                List<PrinterDataEx>? responsePrinter = new PrinterRetriever(_log).GetAllPrinterData();

                if (responsePrinter != null)
                {
                    // Printers are matched by their DeviceInstanceId.
                    listPrinter = responsePrinter.Select(printer => new PrinterPeripheralData
                    {                        
                        PrinterData = printer.Data,
                        ConnectionType = GetDeviceConnection(printer.Data.DeviceInstanceId)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(PrinterRetriever)}: Fail to get this product, skip to next.");
            }

            //USB
            List<UsbPeripheralData> listUSB = new List<UsbPeripheralData>();
            try
            {
                List<UsbDataEx>? responseUSB = new UsbRetriever(_log).GetAllUSBData();

                if (responseUSB != null)
                {
                    // The ConnectionType set here is computed again for every top-level entry by
                    // SetUsbPortConnectionType after assembly.
                    listUSB = responseUSB.Select(usbData => new UsbPeripheralData
                    {
                        UsbData = usbData.Data,
                        ConnectionType = GetDeviceConnection(usbData.Data.DeviceInstanceId)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of peripheral information.").Debug(ex, $"{nameof(UsbRetriever)}: Fail to get this product, skip to next.");
            }

            // ItemId is a fixed string, so every snapshot carries the same identifier, and
            // CollectionTime is taken after all retrievers have finished. The "= { list }" form
            // calls Add on collections that PeripheralInfo already holds instead of assigning new
            // ones.
            var peripheralInfo = new PeripheralInfoEx()
            {
                ItemId = new ItemId("PeripheralInfo"),
                CollectionTime = DateTimeOffset.UtcNow,
                Data = new PeripheralInfo
                {
                    MonitorPeripheralData = { listMonitor },
                    ConnectedBluetoothPeripheralData = { listConnectedBluetooth },
                    AudioInputOutputPeripheralData = { listAudioInputOutput },
                    CameraPeripheralData = { listCamera },
                    KeyboardPeripheralData = { listKeyboard },
                    MousePeripheralData = { listMouse },
                    PrinterPeripheralData = { listPrinter },
                    UsbPeripheralData = { listUSB }
                }
            };

            // Order matters: the nested UsbPeripheralData tree is built from UsbData.UsbPorts
            // first, and only then are those raw port lists cleared. Swapping the two steps would
            // leave the tree empty.
            peripheralInfo.Data.UsbPeripheralData.ForEach(usb => SetUsbPortConnectionType(usb));

            peripheralInfo.Data.UsbPeripheralData.ForEach(usbPort =>
            {
                // Only entries with a non-empty top-level port list are cleared. For an entry with
                // no ports, SetUsbPortConnectionType returned early and added no children, so
                // there is nothing nested to visit.
                if (usbPort.UsbData.UsbPorts.Count > 0 && usbPort.UsbData.UsbPorts.Any())
                {
                    ClearUsbPorts(usbPort);
                }
            });

            return peripheralInfo;
        }

        /// <summary>
        /// set conntection type in the USB peripheral device and its nested ports.
        /// </summary>
        /// <param name="usbPeripheralData"></param>
        private void SetUsbPortConnectionType(UsbPeripheralData usbPeripheralData)
        {            
            // The entry's own connection type uses the same lookup as the projection above.
            usbPeripheralData.ConnectionType = GetDeviceConnection((usbPeripheralData.UsbData.DeviceInstanceId));

            // An entry with no ports is a leaf, and the recursion stops here.
            if (!usbPeripheralData.UsbData.UsbPorts.Any())
            {
                return;
            }

            // Each raw UsbData port becomes a child UsbPeripheralData typed by the port's own
            // instance id. For example, a hub with two ports gets two children appended, and each
            // child is then expanded in turn.
            foreach (UsbData port in usbPeripheralData.UsbData.UsbPorts)
            {
                UsbPeripheralData usbPortPeripheralData = new UsbPeripheralData
                {
                    ConnectionType = GetDeviceConnection(port.DeviceInstanceId),
                    UsbData = port,
                };

                // Children are appended, not replaced, so this method must run once per entry or
                // the children would be duplicated.
                usbPeripheralData.UsbPorts.Add(usbPortPeripheralData);
            }

            // Each child looks up its connection type again and expands its own UsbData ports, so
            // the tree depth follows the nesting of the raw ports.
            usbPeripheralData.UsbPorts.ForEach(u => SetUsbPortConnectionType(u));
        }

        /// <summary>
        /// Clears the nested Ports of USB peripheral device.
        /// </summary>
        /// <param name="usbPeripheralData"></param>
        private void ClearUsbPorts(UsbPeripheralData usbPeripheralData)
        {
            // Only the raw UsbData port list is emptied. The UsbPeripheralData children built from
            // it stay, so each port appears once in the output, in tree form.
            usbPeripheralData.UsbData.UsbPorts.Clear();
            // The recursion empties the raw port lists of every nested child as well.
            foreach (UsbPeripheralData usbPort in usbPeripheralData.UsbPorts)
            {
                ClearUsbPorts(usbPort);
            }
        }

        /// <summary>
        /// Gets whether the device is external,internal or virtual device using device instance path or device friendly name. 
        /// </summary>
        /// <param name="deviceInstanceID"></param>
        /// <returns></returns>
        private DeviceConnection GetDeviceConnection(String deviceInstanceID)
        {
            // Matching is case-insensitive through ToLower, against either the instance id
            // property or the name property. For example, passing "abc" matches a device whose
            // name is "ABC" even if its instance id differs. The first match in allDevices wins.
            // deviceInstanceID must be non-null whenever any cached device has either property,
            // because ToLower is called on it.
            var matchDevInstance = allDevices.Where(x => (x.AvailableProperties.ContainsKey("DevicePropKeyDeviceInstanceId") && Convert.ToString(x.AvailableProperties["DevicePropKeyDeviceInstanceId"]).ToLower().Equals(deviceInstanceID.ToLower())) || 
                                                        (x.AvailableProperties.ContainsKey("DevicePropKeyName") && Convert.ToString(x.AvailableProperties["DevicePropKeyName"]).ToLower().Equals(deviceInstanceID.ToLower()))).
                                                                                                                                                      Select(y => y);

            // FirstOrDefault returns null when no device matches.
            Device device = matchDevInstance.FirstOrDefault();

            if (device == null)
            {
                // An id with no cached match yields UnknownDevice, with no further property
                // checks.
                return DeviceConnection.UnknownDevice;
            }

            //If property value for DevicePropKeyDeviceInLocalMachineContainer is true, then device is internal device.
            if (Convert.ToBoolean(device.AvailableProperties["DevicePropKeyDeviceInLocalMachineContainer"]) == false)
            {
                /*If property value for DevicePropKeyDeviceInLocalMachineContainer is false and DevicePropKeyDeviceConfigurationId contains "NO_DRV_LOCAL" , then device is virtual device.
                  Each devices driver instance path in the registry may contain NO_DRV_LOCAL: eg "SWD\DEVAUX\NO_DRV_LOCAL_SoftwareDeviceSearch_79fc4411"*/
                if (Convert.ToBoolean(device.AvailableProperties.ContainsKey("DevicePropKeyDeviceConfigurationId")) && Convert.ToString(device.AvailableProperties["DevicePropKeyDeviceConfigurationId"]).Contains("NO_DRV_LOCAL"))
                {
                    // The device is not in the local machine container, and its configuration id
                    // contains NO_DRV_LOCAL (a case-sensitive Contains).
                    return DeviceConnection.VirtualDevice;
                }
                else
                {
                    // The device is not local and either has no configuration id or one without
                    // the NO_DRV_LOCAL marker.
                    return DeviceConnection.ExternalDevice;
                }
            }

            // Only a container value that converts to true reaches here. A null value converts to
            // false and falls into the virtual or external branch.
            return DeviceConnection.InternalDevice;
        }
    }
}
