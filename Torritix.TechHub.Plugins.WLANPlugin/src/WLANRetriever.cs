/*
 * Builds per-adapter wireless data by joining three sources: WMI MSFT_NetAdapter rows for physical
 * wireless adapters, the .NET NetworkInterface list, and the native WLAN interface list from
 * WlanClient. The WMI rows drive the loop. Static data comes from the WMI row and is cached per
 * device instance id for the life of the retriever. Dynamic data is built only on request and
 * needs a match in both other lists, keyed by the adapter's interface description. A failing
 * adapter is logged and skipped, while a failing source makes the whole call return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// One adapter's result; DynamicData is null when dynamic data was not requested.
/// </summary>
public class WLANDataItem {
    public ItemId ItemId { get; set; }
    public DateTimeOffset CollectionTime { get; set; }
    public WLANStaticData StaticData { get; set; }
    public WLANDynamicData DynamicData { get; set; }
}

public interface IWLANRetriever {
    /// <summary>
    /// Retrieves Wireless Local Area Network (WLAN) details, both static and dynamic, for devices that match a specific WMI class name and are not virtual adapters.
    /// </summary>
    /// <param name="currentPowerStatus">Current power status of the device (e.g., AC or Battery).</param>
    /// <param name="getDynamicData">Flag indicating whether dynamic data should be retrieved.</param>
    /// <returns>A list of WLANDataItem objects containing combined static and dynamic WLAN data for each device found. Returns null if no valid WLAN interfaces or network interfaces are found.</returns>
    List<WLANDataItem> GetWLANData(PowerStatus currentPowerStatus, bool getDynamicData = false);
}

public class WLANRetriever : DebugExProperty, IWLANRetriever {
    private readonly IDtpLog _log;
    private readonly WlanClient _client;

    /// <summary>
    /// The WLANs that are seldom changed
    /// </summary>
    private readonly Dictionary<string, WLANStaticData> _stationaryWLans = new();

    /// <summary>
    /// The WlanClient is opened once here and reused by every GetWLANData call.
    /// </summary>
    public WLANRetriever(IDtpLog log) : base(log) {
        _log = log;
        _client = new WlanClient(_log);
    }

    /// <summary>
    /// The optional default for getDynamicData lives only on the interface, so callers holding this
    /// concrete type must pass it.
    /// </summary>
    public List<WLANDataItem> GetWLANData(PowerStatus currentPowerStatus, bool getDynamicData) {
        // Query the WMI of the class MSFT_NetAdapter
        List<ManagementObject> pnpEntityCollection = QueryWLANModule("MSFT_NetAdapter");

        // Retrieves an array that contains all of the objects the current computer.
        NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

        // Get the information about the wireless local network interfaces found on the local computer
        WlanClient.WlanInterface[] wlanInterfaceCollection = _client.Interfaces;

        // If any one of the three sources is empty or null, no adapter can be joined, so the call
        // returns null instead of an empty list.
        if (interfaces is not { Length: > 0 } || wlanInterfaceCollection is not { Length: > 0 } || pnpEntityCollection is not { Count: > 0 }) {
            return null;
        }

        // Both maps are keyed by description text, because that is the only value the WMI row
        // shares with the other two lists.
        Dictionary<string, NetworkInterface> interfaceInformationMap = new();
        interfaces.ForEach(intf => interfaceInformationMap.Add(intf.Description, intf));

        Dictionary<string, WlanClient.WlanInterface> wlanInterfaceMap = new();
        wlanInterfaceCollection.ForEach(intf => wlanInterfaceMap.Add(intf.InterfaceInfo.InterfaceDescription, intf));

        List<WLANDataItem> wirelessLanList = new(pnpEntityCollection.Count);

        // The result list is sized for every WMI row, but rows that fail below are skipped, so it
        // can end up shorter.
        foreach (ManagementObject pnpEntityObj in pnpEntityCollection) {

            string deviceDescription = "N/A";
            string instanceId;

            // Retrieves the useful information of the corresponding plug and play object
            try {
                // A missing description is turned into an exception, so the catch below logs it
                // and skips the row like any other read failure.
                deviceDescription = pnpEntityObj.GetValueOrDefault<string>("InterfaceDescription");
                if (string.IsNullOrEmpty(deviceDescription)) {
                    throw new DtpException("invalid InterfaceDescription");
                }
                instanceId = pnpEntityObj.GetValueOrDefault<string>("PnPDeviceID");
            }
            catch (Exception e) {
                _log.Error(WLANPlugin.ErrorMessage).Debug($"{nameof(GetWLANData)}: Fail to get this {deviceDescription} info: {e}");
                continue;
            }

            // Create static wireless local area network data
            if (!_stationaryWLans.TryGetValue(instanceId, out WLANStaticData wlanStaticData)) {
                wlanStaticData = GetStaticData(pnpEntityObj);
                if (wlanStaticData is null) {
                    _log.Error(WLANPlugin.ErrorMessage).Debug($"{nameof(GetWLANData)}: Fail to get this {deviceDescription} info, skip to next.");
                    continue;
                }
                _stationaryWLans.Add(instanceId, wlanStaticData);
            }

            WLANDynamicData wlanDynamicData = null;

            if (getDynamicData) {
                NetworkInterface networkInterface = null;
                WlanClient.WlanInterface wlanInterface = null;
                // Static Name holds the InterfaceDescription, which is matched against
                // NetworkInterface.Description and the native interface description. If either
                // lookup misses, the adapter is skipped.
                interfaceInformationMap.TryGetValue(wlanStaticData.Name, out networkInterface);
                wlanInterfaceMap.TryGetValue(wlanStaticData.Name, out wlanInterface);
                // The assignment inside the condition runs only when both lookups succeeded,
                // because || stops at the first true operand.
                if (networkInterface == null || wlanInterface == null || (wlanDynamicData = GetDynamicData(networkInterface, wlanInterface, pnpEntityObj, currentPowerStatus)) == null) {
                    _log.Error(WLANPlugin.ErrorMessage).Debug($"{nameof(GetWLANData)}: Fail to get this {deviceDescription} info, skip to next.");
                    continue;
                }
            }

            // The item id is derived from the instance id, so the same adapter keeps the same id
            // across calls.
            WLANDataItem netLanData = new() {
                ItemId = new ItemId($"Wlan_{instanceId}"),
                CollectionTime = DateTimeOffset.UtcNow,
                StaticData = wlanStaticData,
                DynamicData = wlanDynamicData
            };

            wirelessLanList.Add(netLanData);
        }

        return wirelessLanList;
    }

    /// <summary>
    /// Any exception, including a null MAC or PnP id, is logged and turns into a null result, which
    /// the caller treats as a skip.
    /// </summary>
    private WLANStaticData GetStaticData(ManagementObject pnpEntityObj) {
        try {
            string interfaceDescription = pnpEntityObj.GetValueOrDefault<string>("InterfaceDescription");
            string mac = pnpEntityObj.GetValueOrDefault<string>("PermanentAddress");
            List<string> capabilities = [
                    "Wireless",
                    "Network Card"
            ];

            string pnpId = pnpEntityObj.GetValueOrDefault<string>("PNPDeviceID");
            // The check ignores case, so any PnP id containing pci, such as one starting PCI\,
            // adds the PCI capability.
            if (pnpId.ToLower().Contains("pci")) {
                capabilities.Add("PCI");
            }

            // Inserts a colon every third position while the string grows. For example,
            // AABBCCDDEEFF gets colons at 2, 5, 8, 11 and 14 and becomes AA:BB:CC:DD:EE:FF. The
            // loop condition re-reads the longer length after each insert.
            for (int i = 2; i < mac.Length; mac = mac.Insert(i, ":"), i += 3) { }

            // Create the wireless local area network static data
            WLANStaticData wlanStaticData = new() {
                    Name = interfaceDescription,
                    MACAddress = mac,
                    DeviceInstanceId = pnpId
            };
            wlanStaticData.Capability.Add(capabilities);

            return wlanStaticData;
        }
        catch (Exception e) {
            _log.Error(WLANPlugin.ErrorMessage).Debug($" An exception occurred while creating {nameof(GetStaticData)} : {e}");
            return null;
        }
    }

    /// <summary>
    /// Builds connection, traffic, speed, radio and power values. Any exception is logged and
    /// returns null, which makes the caller skip the adapter.
    /// </summary>
    private WLANDynamicData GetDynamicData(NetworkInterface intf, WlanClient.WlanInterface wlanIntf, ManagementObject pnpEntityObj, PowerStatus currentPowerStatus) {
        try {
            long totalMegabyte = 0;
            long speedInMbps = 0;
            bool connectionStatus = false;

            int mediaConnectState = pnpEntityObj.GetValueOrDefault<int>("MediaConnectState");
            bool radioOn = false;

            // Only a MediaConnectState of 1 counts as connected. Byte totals and speed are read
            // only then and stay 0 otherwise.
            if (mediaConnectState == 1) {
                totalMegabyte = GetTotalDataBytes(intf);
                connectionStatus = true;

                // Integer division truncates, so a Speed of 866,700,000 becomes 866.
                speedInMbps = pnpEntityObj.GetValueOrDefault<long>("Speed") / 1000000;
            }
            // Only the first PHY entry's software radio state is checked, by looking for On in its
            // enum name.
            if (wlanIntf.RadioState.PhyRadioState[0].Dot11SoftwareRadioState.ToString().Contains("On")) {
                radioOn = true;
            }

            // BytesTotal receives the raw received-plus-sent byte count from GetTotalDataBytes,
            // despite the local name.
            WLANDynamicData wlanDynamicData = new() {
                SpeedInMbps = speedInMbps,
                ConnectionStatus = connectionStatus,
                BytesTotal = totalMegabyte,
                RadioOn = radioOn,
                PowerStatus = currentPowerStatus != PowerStatus.UnknownPowerStatus ? currentPowerStatus : PowerStatusHelper.GetCurrentPowerStatus()
            };

            return wlanDynamicData;
        }
        catch (Exception e) {
            _log.Error(WLANPlugin.ErrorMessage).Debug($" An exception occurred while creating {nameof(GetDynamicData)} : {e}");
            return null;
        }
    }

    /// <summary>
    /// Queries the local machine's root\StandardCimv2 namespace. It returns null when nothing
    /// matches, and with several adapters it prefers those not reporting full duplex.
    /// </summary>
    private List<ManagementObject> QueryWLANModule(string className) {
        // Calls WMI to get the physical media interfaces
        using WmiHelper pnpEntity = new(null, null, ".");
        // The filter keeps non-virtual adapters whose InterfaceName matches the wireless_ LIKE
        // pattern.
        string classWithQuery = $"{className} WHERE InterfaceName Like 'wireless_%%' AND Virtual = 'False' ";
        pnpEntity.ConnectAndQueryObjects("root\\StandardCimv2", classWithQuery);

        List<ManagementObject> managementObjectList = pnpEntity.Collection?.OfType<ManagementObject>().ToList();
        if (managementObjectList is not { Count: > 0 }) {
            _log.Error(WLANPlugin.ErrorMessage).Debug($"Unknown error during WMI query, class: {className}");
            return null;
        }

        // With a single adapter there is nothing to choose between, so the full-duplex query is
        // skipped.
        if (managementObjectList.Count == 1) {
            // Only one WLAN card, just return.
            return managementObjectList;
        }

        // If get multiple WLAN card of this system, we will prefer to use the WLAN card that does not support full-duplex.
        pnpEntity.ConnectAndQueryObjects("root\\StandardCimv2", classWithQuery + " AND FullDuplex = 'False'");
        // The helper is reused for a second query with the extra FullDuplex = 'False' condition
        // appended.
        List<ManagementObject> nonFullDuplexManagementObjectList = pnpEntity.Collection?.OfType<ManagementObject>().ToList();

        // Equal counts mean the extra condition removed nothing, so the first list is returned
        // unchanged.
        if (nonFullDuplexManagementObjectList?.Count == managementObjectList.Count) {
            // None of the devices supports full-duplex
            return managementObjectList;
        }

        // Log for the device that only support full-duplex mode
        IEnumerable<string> deviceDisplayNames = managementObjectList.Except(nonFullDuplexManagementObjectList ?? []).Select(x => x.GetValueOrDefault<string>("InterfaceDescription"));
        // Each adapter excluded by the second query is logged by its description.
        foreach (string deviceDisplayName in deviceDisplayNames) {
            _log.Error($"Find a Full-Duplex wireless device: [{deviceDisplayName}]");
        }

        // If every adapter reports full duplex, the result is null, and GetWLANData then returns
        // null as well.
        return nonFullDuplexManagementObjectList?.Any() == true ? nonFullDuplexManagementObjectList : null;
    }

    /// <summary>
    /// Returns bytes received plus bytes sent from the IP statistics; a failure is logged and
    /// reported as 0.
    /// </summary>
    private long GetTotalDataBytes(NetworkInterface currentInterface) {
        try {
            IPInterfaceStatistics stats = currentInterface.GetIPStatistics();
            return stats.BytesReceived + stats.BytesSent;
        }
        catch (Exception e) {
            _log.Error(WLANPlugin.ErrorMessage).Debug(e, nameof(GetTotalDataBytes));
            return 0;
        }
    }
}
