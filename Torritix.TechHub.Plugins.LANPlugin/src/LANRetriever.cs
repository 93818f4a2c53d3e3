/*
 * Lists non-virtual Ethernet adapters through the WMI class MSFT_NetAdapter in root\StandardCimv2.
 * Each adapter is paired with the .NET NetworkInterface whose Description equals the adapter's
 * InterfaceDescription. Static data (name, colon-separated MAC, capabilities) is built once per
 * PnP device id and cached in _stationaryLans for the retriever's lifetime. Dynamic data (speed,
 * connection state, byte totals, power status) is rebuilt on every call that asks for it. An
 * adapter whose fields cannot be read is logged and skipped, and the rest of the list is still
 * returned.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// One adapter's result for a single call; DynamicData stays null unless dynamic data was
    /// requested.
    /// </summary>
    public class LANDataItem
    {
        /// <summary>
        /// Get or Set ItemId
        /// </summary>
        public ItemId ItemId { get; set; }

        /// <summary>
        /// Get or Set CollectionTime
        /// </summary>
        public DateTimeOffset CollectionTime { get; set; }

        /// <summary>
        /// Get or Set StaticData
        /// </summary>
        public LANStaticData StaticData { get; set; }

        /// <summary>
        /// Get or Set DynamicData
        /// </summary>
        public LANDynamicData DynamicData { get; set; }
    }

    /// <summary>
    /// Interface of retrieving LAN information
    /// </summary>
    public interface ILANRetriever
    {
        /// <summary>
        /// Get LAN information
        /// </summary>
        /// <param name="currentPowerStatus"></param>
        /// <param name="getDynamicData"></param>
        /// <returns>list of LAN data</returns>
        List<LANDataItem> GetLANData(PowerStatus currentPowerStatus, bool getDynamicData = false);
    }

    public class LANRetriever : DebugExProperty, ILANRetriever
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Keyed by PnPDeviceID and never cleared, so later changes to an adapter's name or MAC are
        /// not picked up once cached.
        /// </summary>
        private readonly Dictionary<string, LANStaticData> _stationaryLans = new();

        public LANRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }

        /// <summary>
        /// Get Lan Data
        /// </summary>
        /// <param name="currentPowerStatus"></param>
        /// <param name="getDynamicData"></param>
        /// <returns></returns>
        public List<LANDataItem> GetLANData(PowerStatus currentPowerStatus, bool getDynamicData)
        {
            List<ManagementObject> netAdapters = QueryLANModule("MSFT_NetAdapter");
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            // Returns null when either source is null or empty; the plugin treats null as no data
            // rather than as an error.
            if (!(networkInterfaces?.Length > 0 && netAdapters?.Count > 0))
            {
                return null;
            }

            Dictionary<string, NetworkInterface> interfaceInformationMap = new Dictionary<string, NetworkInterface>();
            // Keyed by Description because the lookup below uses staticData.Name, which comes from
            // the WMI InterfaceDescription.
            networkInterfaces.ForEach(intf => interfaceInformationMap.Add(intf.Description, intf));

            List<LANDataItem> allLanData = new List<LANDataItem>(netAdapters.Count);
            foreach (ManagementObject netAdapter in netAdapters)
            {
                string deviceInstanceId;
                // Starts as "N/A" so the log message below still names something if the first read
                // throws.
                string componentId = "N/A";
                LANStaticData staticData;
                LANDynamicData dynamicData;
                LANDataItem lanData;
                try
                {
                    componentId = netAdapter.GetValueOrDefault<string>("ComponentID");
                    if (string.IsNullOrEmpty(componentId))
                    {
                        // An empty ComponentID is treated like a read failure, so the adapter is
                        // skipped.
                        throw new DtpException("invalid ComponentID");
                    }
                    deviceInstanceId = netAdapter.GetValueOrDefault<string>("PnPDeviceID");
                }
                catch (Exception ex)
                {
                    _log.Error("Failure collecting Local Area Network information.").Debug($"{nameof(GetLANData)}: Fail to get this {componentId} info: {ex}");
                    continue;
                }

                // On a cache hit GetStaticData is not called, and the same LANStaticData object is
                // reused across calls.
                if (!_stationaryLans.TryGetValue(deviceInstanceId, out staticData))
                {
                    staticData = GetStaticData(componentId, netAdapter);

                    if (staticData == null)
                    {
                        _log.Error("Failure collecting Local Area Network information.").Debug($"{nameof(GetLANData)}: Fail to get this {componentId} info, skip to next.");
                        continue;
                    }

                    // Set before caching, so every cached entry carries its own device id.
                    staticData.DeviceInstanceId = deviceInstanceId;
                    _stationaryLans.Add(deviceInstanceId, staticData);
                }

                // Reset for each adapter so the value stays null when dynamic data is not
                // requested.
                dynamicData = null;
                if (getDynamicData)
                {
                    interfaceInformationMap.TryGetValue(staticData.Name, out NetworkInterface intf);
                    // A missing matching interface or a failed dynamic read drops the adapter from
                    // this result, though its static data stays cached.
                    if (intf == null || (dynamicData = GetDynamicData(intf, netAdapter, currentPowerStatus)) == null)
                    {
                        _log.Error("Failure collecting Local Area Network information.").Debug($"{nameof(GetLANData)}: Fail to get this {componentId} info, skip to next.");
                        continue;
                    }
                }

                // The "Lan_" prefix plus the device id forms the ItemId that LANPlugin filters on,
                // and each item gets its own UtcNow timestamp.
                lanData = new LANDataItem
                {
                    ItemId = new ItemId("Lan_" + deviceInstanceId),
                    CollectionTime = DateTimeOffset.UtcNow,
                    StaticData = staticData,
                    DynamicData = dynamicData
                };

                allLanData.Add(lanData);
            }

            return allLanData;
        }

        private LANStaticData GetStaticData(string componentId, ManagementObject pnpEntityObj)
        {
            try
            {
                string name = pnpEntityObj.GetValueOrDefault<string>("InterfaceDescription");

                string macAddress = pnpEntityObj.GetValueOrDefault<string>("PermanentAddress");
                // Every adapter gets these two capabilities, and "PCI" is added when the
                // ComponentID contains "pci" in any letter case.
                List<string> capabilities = new List<string> { "Ethernet", "Network Card" };

                if (componentId.ToLower().Contains("pci"))
                {
                    capabilities.Add("PCI");
                }

                // Inserts a colon after every two characters; for example, "001A2B3C4D5E" gets
                // colons at 2, 5, 8, 11 and 14 and becomes "00:1A:2B:3C:4D:5E". The loop stops at
                // length 17, so no colon is left at the end.
                for (int i = 2; i < macAddress.Length; i += 3)
                    macAddress = macAddress.Insert(i, ":");

                LANStaticData result = new LANStaticData
                {
                    Name = name,
                    MACAddress = macAddress
                };
                result.Capability.Add(capabilities);

                return result;
            }
            catch (Exception ex)
            {
                // Returning null makes GetLANData log the failure and skip this adapter.
                _log.Error("Failure collecting Local Area Network information.").Debug($" An exception occurred while creating {nameof(GetStaticData)} : {ex}");
                return null;
            }
        }

        private LANDynamicData GetDynamicData(NetworkInterface intf, ManagementObject pnpEntityObj, PowerStatus currentPowerStatus)
        {
            try
            {
                long totalDataBytes = 0;
                long bandwidthInMbps = 0;
                bool connectStatus = false;
                // Only a MediaConnectState of 1 counts as connected, read with a fallback of 0; a
                // disconnected adapter reports zero speed, zero bytes and false status.
                bool isActive = pnpEntityObj.GetValueOrDefault<int>("MediaConnectState", 0) == 1;
                if (isActive)
                {
                    totalDataBytes = GetTotalDataBytes(intf);
                    connectStatus = true;
                    // Speed is in bits per second, so dividing twice by 1000 gives Mbps;
                    // 1,000,000,000 becomes 1000. Integer division truncates, so speeds under 1
                    // Mbps report 0.
                    bandwidthInMbps = pnpEntityObj.GetValueOrDefault<long>("Speed") / 1000 / 1000;
                }

                // A default PowerStatus means the caller supplied none, so the current status is
                // read from PowerStatusHelper instead.
                var result = new LANDynamicData
                {
                    SpeedInMbps = bandwidthInMbps,
                    ConnectionStatus = connectStatus,
                    BytesTotal = totalDataBytes,
                    PowerStatus = currentPowerStatus == default(PowerStatus) ? PowerStatusHelper.GetCurrentPowerStatus() : currentPowerStatus
                };

                return result;
            }
            catch (Exception ex)
            {
                _log.Error("Failure collecting Local Area Network information.").Debug($" An exception occurred while creating {nameof(GetDynamicData)} : {ex}");
                return null;
            }
        }

        private List<ManagementObject> QueryLANModule(string className)
        {
            // Connects to the local machine "." with two null arguments, and the helper is
            // disposed when this block ends.
            using (WmiHelper moduleWMI = new WmiHelper(null, null, "."))
            {
                // Limits results to interfaces whose names start with "ethernet_" and that are not
                // virtual.
                moduleWMI.ConnectAndQueryObjects(@"root\StandardCimv2", $"{className} WHERE InterfaceName Like 'ethernet_%%' AND Virtual = 'False'", false);
                var result = moduleWMI.Collection?.OfType<ManagementObject>().ToList();
                // A null collection is logged here and returned, which makes GetLANData return
                // null.
                if (result == null)
                {
                    _log.Error("Failure collecting Local Area Network information.").Debug($"Unknown error during WMI query, class: {className}");
                }

                return result;
            }
        }

        private long GetTotalDataBytes(NetworkInterface currentInterface)
        {
            try
            {
                IPInterfaceStatistics interfaceStatistics = currentInterface.GetIPStatistics();
                // Adds the interface's received and sent byte counters into one total.
                long totalDataBytes = interfaceStatistics.BytesReceived + interfaceStatistics.BytesSent;

                return totalDataBytes;
            }
            catch (Exception ex)
            {
                _log.Error("Failure collecting Local Area Network information.").Debug($"{nameof(GetTotalDataBytes)}: An exception occurred : {ex}");
                // On failure the total is 0, so a connected adapter can report zero bytes.
                return 0;
            }
        }
    }
}
