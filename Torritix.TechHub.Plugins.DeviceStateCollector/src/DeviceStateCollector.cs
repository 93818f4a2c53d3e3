/*
 * Turns device insertion and removal notifications from the system-notification plugin into
 * DeviceState records and hands them to the collector base when it collects. OnStart finds the
 * ISystemNotificationSupport plugin and starts a listener that calls
 * OnDeviceStateChangeEventHandler, and OnStop disposes that listener. The handler classifies the
 * device from its property data by PnP class and device-ID prefix, drops devices whose function is
 * unknown, adds port data for USB devices, queues the record and raises a value-changed
 * notification. The collection method drains the same queue under the same lock, so each queued
 * record is returned once.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Registered as a collector plugin with the constants below; it also declares a dependency on
    /// another plugin by id and version.
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class DeviceStateCollector : BaseCollectorPlugin
    {
        // constants
        private const string Id = "{f815391e-8dc8-4e34-9ef0-59138e407e8f}";
        private const string Name = "Device-state Collector Plugin";
        private const string LogId = "DevState";
        private const string Description = "Collect the information of device-state";
        private IEventListener _eventListener = null;
        /// <summary>
        /// One fixed item id is used for every queued record and every value-changed notification,
        /// whatever the device.
        /// </summary>
        private readonly ItemId _itemId = new ItemId("DeviceState");
        /// <summary>
        /// A throwaway DeviceState is built only to read its datatype id.
        /// </summary>
        private readonly DatatypeId _datatypeId = new DeviceState().Metadata.DatatypeId;
        /// <summary>
        /// Filled by the event handler and emptied by the collection method; it is also the lock
        /// object both of them use.
        /// </summary>
        private readonly Queue<DeviceState> _cachedDeviceEvents = new();
        
        public DeviceStateCollector(IAgent agent) : base(LogId)
        {
        }

        public override void OnStart()
        {
            using var tracer = DebugEx.TraceEntryAndExit();

            // The exception thrown inside this try is caught by the catch below, so a missing
            // notification plugin only logs an error, and OnStart returns with _eventListener
            // still null.
            try
            {
                var systemNotificationPlugin = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
                if (systemNotificationPlugin is null)
                {
                    throw new PluginNotReadyException($"plugin of {nameof(ISystemNotificationSupport)} is not found");
                }

                _eventListener = systemNotificationPlugin.GetEventListener<DeviceStateChangedEvent>(OnDeviceStateChangeEventHandler);
                _eventListener.RunAsync();
            }
            catch (Exception e)
            {
                _log.Error($"{nameof(DeviceStateCollector)}: failed to register {nameof(DeviceStateChangedEvent)}").Debug(e);
            }
        }

        public override void OnStop()
        {
            using var tracer = DebugEx.TraceEntryAndExit();

            try
            {
                // The null-conditional call covers the case where OnStart failed before the
                // listener was assigned.
                _eventListener?.Dispose();
            }
            catch (Exception e)
            {
                _log.Error($"{nameof(DeviceStateCollector)}: failed to deregister {nameof(DeviceStateChangedEvent)}").Debug(e);
            }
        }

        public void OnDeviceStateChangeEventHandler(DeviceStateChangedEvent arg)
        {
            try
            {
                // Only Insertion and Removal are mapped; any other state raises and is logged by the
                // catch below, so no event is queued for it.
                if (arg.State != DeviceStateChangedEvent.DeviceState.Insertion && arg.State != DeviceStateChangedEvent.DeviceState.Removal)
                {
                    throw new ArgumentException($"invalid device state from {nameof(DeviceStateChangedEvent)}: {(uint)arg.State}");
                }

                // Only the event type and occurrence time are set here; the remaining fields are
                // copied from the DeviceDataEx built below.
                var deviceEventData = new DeviceState()
                {
                    Type = arg.State == DeviceStateChangedEvent.DeviceState.Insertion
                        ? DeviceState.Types.EventType.Insertion
                        : DeviceState.Types.EventType.Removal,
                    TimeOfOccurrence = Timestamp.FromDateTime(arg.OccurrenceTime),
                };

                _log.Debug($"device state: {deviceEventData.Type}");

                var deviceDataEx = CreateDeviceDataEx(deviceEventData.Type, arg.PropertyData);

                // Null means the function type was unknown or building the data threw; the event
                // is then dropped with nothing queued and no notification raised.
                if (deviceDataEx is null)
                {
                    return;
                }

                var data = deviceDataEx.Data;
                // common item for all device state
                deviceEventData.IsPresent = data.IsPresent;
                if (data.Capability is not null)
                {
                    deviceEventData.Capability.Add(data.Capability);
                }
                // Description is always the fixed text set in CreateDeviceDataEx. DeviceClass is
                // not set there, so the default value of a new DeviceState is copied.
                deviceEventData.Caption = data.Caption;
                deviceEventData.Description = data.Description;
                deviceEventData.Manufacturer = data.Manufacturer;
                deviceEventData.DeviceClass = data.DeviceClass;
                deviceEventData.DeviceID = data.DeviceID;
                deviceEventData.PnPClass = data.PnPClass;
                deviceEventData.FunctionType = data.FunctionType;
                deviceEventData.ConnectionType = data.ConnectionType;

                // special item for USB device
                if (deviceEventData.ConnectionType == DeviceState.Types.DeviceConnectionType.Usb)
                {
                    // If no USB port matches the DeviceID, a new UsbData comes back, and its
                    // default PortNumber and Capability are copied.
                    var portData = GetUsbPortData(deviceEventData.DeviceID);
                    deviceEventData.PortNumber = portData.PortNumber;
                    deviceEventData.Capability.Add(portData.Capability);
                }

                // Locking here and in the collection method keeps an enqueue from interleaving
                // with a drain.
                lock (_cachedDeviceEvents)
                {
                    _cachedDeviceEvents.Enqueue(deviceEventData);
                }

                // The notification is raised after the enqueue, so a collection it triggers finds
                // the record. It is stamped with the event's occurrence time.
                OnDatatypeValueChanged(new DatatypeValueChangedArg(arg.OccurrenceTime, _datatypeId, _itemId));
            }
            catch (Exception e)
            {
                _log.Error($"{nameof(DeviceStateCollector)}:Failed to wrap device-state").Debug(e);
            }
        }

        /// <summary>
        /// The attribute marks this method for the collector base to call; it receives the item id
        /// and a cancellation token.
        /// </summary>
        [BaseCollector.CollectionMethod()]
        private List<CollectionDatatypeItem<DeviceState>> CollectDeviceStateEvent(ItemId itemId, CancellationToken cancellationToken)
        {
            List<CollectionDatatypeItem<DeviceState>> collectedDataList = [];
            lock (_cachedDeviceEvents)
            {
                // Drains the whole queue; an empty queue gives an empty list. The itemId argument
                // is not read, and every item gets _itemId.
                while (_cachedDeviceEvents.TryPeek(out var _))
                {
                    var data = _cachedDeviceEvents.Dequeue();
                    // Each item is timestamped with the device event's occurrence time, not with
                    // the time of collection.
                    collectedDataList.Add(new CollectionDatatypeItem<DeviceState>(data, _itemId, data.TimeOfOccurrence.ToDateTimeOffset()));
                }
            }

            return collectedDataList;
        }


        /// <summary>
        /// Bundles the item id, the creation time and the DeviceState. The handler reads only Data.
        /// </summary>
        public class DeviceDataEx
        {
            public ItemId ItemId { get; init; }
            public DateTimeOffset CollectionTime { get; init; }
            public DeviceState Data { get; init; }
        }

        private DeviceDataEx? CreateDeviceDataEx(DeviceState.Types.EventType eventType, PropertyDataCollection propertyData)
        {
            try
            {
                // An empty device ID or a missing PnP class string gives Unknown for both values,
                // which is filtered just below.
                var (functionType, connectionType) = GetFunctionTypeConnectionTypeOfDevice(propertyData);

                // filter out the unsupported device type
                if (functionType == DeviceState.Types.DeviceFunctionType.UnknownFunctionType)
                {
                    return null;
                }

                // Convert.ToBoolean turns a null Present value into false. Manufacturer and
                // Caption are read with null-conditional access on Value as well.
                return new DeviceDataEx
                {
                    ItemId = _itemId,
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = new DeviceState()
                    {
                        Type = eventType,
                        DeviceID = propertyData["DeviceID"]?.Value.ToString(),
                        Description = "DeviceState",
                        Manufacturer = propertyData["Manufacturer"]?.Value?.ToString(),
                        Caption = propertyData["Caption"]?.Value?.ToString(),
                        PnPClass = propertyData["PnPClass"]?.Value.ToString(),
                        IsPresent = Convert.ToBoolean(propertyData["Present"]?.Value),
                        FunctionType = functionType,
                        ConnectionType = connectionType,
                    },
                };
            }
            catch (Exception e)
            {
                _log.Error("Failed to create DeviceDataEx").Debug(e, "An exception occurred while " +
                                                                       $"creating DeviceDataEx");
                // Any failure while reading properties is logged and turned into null, which the
                // handler treats as a dropped event.
                return null;
            }
        }

        /// <summary>
        /// Get Device connection type from deviceId
        /// </summary>
        private DeviceState.Types.DeviceConnectionType GetConnectionType(string deviceId)
        {
            // The checks run in order and the first match wins. Bluetooth comes first, so an ID
            // starting with "USB" whose address matches Bluetooth data is classed as Bluetooth. If
            // nothing matches, the result is Unknown, but unlike an unknown function type this
            // does not drop the event.
            if (IsBluetoothDevice(deviceId))
            {
                return DeviceState.Types.DeviceConnectionType.Bluetooth;
            }

            if (IsUsbDevice(deviceId))
            {
                return DeviceState.Types.DeviceConnectionType.Usb;
            }

            if (IsHdmiDevice(deviceId))
            {
                return DeviceState.Types.DeviceConnectionType.Hdmi;
            }

            if (IsAudioJackDevice(deviceId))
            {
                return DeviceState.Types.DeviceConnectionType.AudioJack;
            }
            if (IsMediaCardDevice(deviceId))
            {
                return DeviceState.Types.DeviceConnectionType.MediaCard;
            }

            return DeviceState.Types.DeviceConnectionType.UnknownConnectionType;
        }

        /// <summary>
        /// Get Device functionType and connection type from device's target property in WMI
        /// </summary>
        private (DeviceState.Types.DeviceFunctionType functionType, DeviceState.Types.DeviceConnectionType
            connectionType) GetFunctionTypeConnectionTypeOfDevice(PropertyDataCollection propertyData)
        {
            var deviceId = propertyData["DeviceID"]?.Value.ToString();
            var functionType = DeviceState.Types.DeviceFunctionType.UnknownFunctionType;
            var connectionType = DeviceState.Types.DeviceConnectionType.UnknownConnectionType;

            // Both conditions return the (Unknown, Unknown) pair, and the caller then discards the
            // device.
            if (string.IsNullOrWhiteSpace(deviceId) ||
                propertyData["PNPClass"].Value is not string deviceType)
            {
                return (functionType, connectionType);
            }

            // The class name is upper-cased so the match is case-insensitive; "AUDIOENDPOINT" and
            // "MEDIA" both map to AudioInputOutput, and any class not listed gives Unspecified.
            functionType = deviceType.ToUpper() switch
            {
                "MOUSE" => DeviceState.Types.DeviceFunctionType.Mouse,
                "AUDIOENDPOINT" => DeviceState.Types.DeviceFunctionType.AudioInputOutput,
                "MEDIA" => DeviceState.Types.DeviceFunctionType.AudioInputOutput,
                "MONITOR" => DeviceState.Types.DeviceFunctionType.Monitor,
                "USB" => DeviceState.Types.DeviceFunctionType.StorageDevice,
                "CAMERA" => DeviceState.Types.DeviceFunctionType.Camera,
                "KEYBOARD" => DeviceState.Types.DeviceFunctionType.Keyboard,
                _ => DeviceState.Types.DeviceFunctionType.UnknownFunctionType
            };

            // The connection type is computed even when the function type is Unknown, although the
            // caller then discards the result.
            connectionType = GetConnectionType(deviceId);
            return (functionType, connectionType);
        }
        private bool IsUsbDevice(string deviceId)
        {
            // This and the other prefix checks ignore case, so a "usb\..." ID also matches.
            return deviceId.StartsWith("USB", StringComparison.OrdinalIgnoreCase);
        }

        // To verify if the device is connected wirelessly, we look up the BluetoothCollector data
        private bool IsBluetoothDevice(string deviceId)
        {
            // Every call builds a new retriever and reads all Bluetooth static data again.
            var btRetriever = new BluetoothStaticRetriever(_log);
            var bluetoothStaticData = btRetriever.GetAllBluetoothStaticData();
            // The address is taken from the part after the last underscore, cut at its first
            // ampersand. For example, "X\Y_AABB&0" becomes "AABB&0" and then "AABB". An ID without
            // an underscore is used whole.
            var address = deviceId.Split('_').Last();
            if (address.Contains('&'))
            {
                address = address.Split('&').First();
            }
            var count = bluetoothStaticData.Where(b=>b.ItemId.ToString().Contains(address)).Count();
            // The ID counts as Bluetooth if any Bluetooth item id contains the address, or if the
            // ID itself starts with "BL".
            return count>0 || deviceId.StartsWith("BL", StringComparison.OrdinalIgnoreCase);
        }
        private bool IsHdmiDevice(string deviceId)
        {
            return deviceId.StartsWith("DISPLAY", StringComparison.OrdinalIgnoreCase);
        }
        private bool IsAudioJackDevice(string deviceId)
        {
            // Device IDs starting with "SWD" are classed as audio-jack connections.
            return deviceId.StartsWith("SWD", StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// To verify if the device is connected with USB, we look up the UsbCollector data in case of the case USB device doesn't have USB ports property in WMI
        /// </summary>
        private UsbData GetUsbPortData(string deviceID)
        {
            var usbRetriever = new UsbRetriever(_log);
            // Flattens the top-level ports of every USB record into one sequence.
            var usbPorts = usbRetriever.GetAllUSBData()
                .SelectMany(usb => usb.Data.UsbPorts);

            // Each port is checked before its own child ports, one level deep. The first port
            // whose DeviceInstanceId equals the device ID, ignoring case, wins.
            return (from p in usbPorts
                from port in p.UsbPorts.Prepend(p)
                where string.Compare(port.DeviceInstanceId, deviceID, StringComparison.OrdinalIgnoreCase) == 0
                select port).FirstOrDefault() ?? new UsbData();
        }
        private bool IsMediaCardDevice(string deviceId)
        {
            // Device IDs starting with "MED" are classed as media-card connections; this is the
            // last check GetConnectionType tries.
            return deviceId.StartsWith("MED", StringComparison.OrdinalIgnoreCase);
        }
    }
}
