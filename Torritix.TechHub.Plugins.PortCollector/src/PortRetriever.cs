/*
 * Enumerates the devices of the Ports setup class and turns each one into a port record. Each
 * record gets an item id of "Port_" plus the device instance id, a UTC timestamp, driver details,
 * a port number parsed from the friendly name and a capability label. When no devices are found it
 * returns null rather than an empty list, and the collector treats that as an empty collection.
 */
using System;
using System.Collections.Generic;

using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;

namespace Torritix.TechHub.Plugins
{
    public class PortRetriever : IPortRetriever
    {
        private readonly IDtpLog _log;

        /// <summary>
        /// Port Class GUIDs
        /// </summary>
        private const string PortsGuid = "{4d36e978-e325-11ce-bfc1-08002be10318}";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="log"></param>
        public PortRetriever(IDtpLog log)
        {
            _log = log;
        }

        /// <inheritdoc/>
        public List<PortDataEx> GetAllPortData()
        {
            // The helper fills this list in place, so it must be created before the call.
            List<DeviceInformation> deviceInfo = new();
            
            GetAllDevInfoForClassGuid(PortsGuid, deviceInfo);
            if(deviceInfo?.Count == 0 || deviceInfo == null)
            {
                return null;
            }

            // Capacity is set to the device count because one record is added per device.
            List<PortDataEx> portData = new (deviceInfo.Count);

            foreach (var di in deviceInfo)
            {
                string deviceInstanceId = di.DeviceId;
                // The driver property is looked up only when the device names a service; otherwise
                // DriverName stays null.
                string driverName = string.IsNullOrEmpty(di.Service) ? null : WmiQueryHelper.QuerySystemDriverProperty(di.Service);

                string friendlyName = di.FriendlyName ?? string.Empty;
                // The number is taken from the last parenthesised part of the friendly name,
                // skipping three letters after the bracket. For "Communications Port (COM3)" this
                // gives "3", so PortNumber is 3. A friendly name without that pattern leaves
                // PortNumber unset.
                var startIndex = friendlyName.LastIndexOf("(") + 4;//skip 'COM'
                var endIndex = friendlyName.LastIndexOf(")");
                int? portNumber = null;
                // When there is no "(", LastIndexOf gives -1 and startIndex becomes 3, so the
                // startIndex > 3 test rejects it. A name ending in "(COM)" gives an empty slice,
                // which TryParse rejects. "Printer Port (LPT1)" also yields 1.
                if (startIndex > 3 && endIndex >= startIndex && int.TryParse(friendlyName[startIndex..endIndex], out var parsedPortNumber))
                {
                    portNumber = parsedPortNumber;
                }

                // Name falls back to the friendly name when the device reports no name.
                string name = di.Name ?? di.FriendlyName;

                var portItem = new PortDataEx
                {
                    ItemId = new ItemId("Port_" + deviceInstanceId),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = new PortData
                    {
                        Name = name,
                        Description = di.Description,
                        DeviceInstanceId = deviceInstanceId,
                        HardwareId = di.HardwareIds[0],
                        DriverName = driverName,
                        DriverProviderName = di.DriverProvider,
                        DriverVersion = di.DriverVersion,
                        PortNumber = portNumber
                    }
                };

                // Any name containing "COM" is labelled a serial port, and every other name is
                // labelled an LPT port.
                if (name.Contains("COM"))
                {
                    portItem.Data.Capability.Add("Serial Port");
                }
                else
                {
                    portItem.Data.Capability.Add("LPT Port");
                }

                portData.Add(portItem);
            }

            return portData;
        }
    }
}
