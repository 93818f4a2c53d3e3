/*
 * Builds one network status record per adapter that WMI lists in MSFT_NetAdapter.
 * GetNetworkDynamicInfo enumerates those adapters and hands each one to
 * CreateNetworkDynamicDataEx. That method reads link state, speed and MAC from WMI and finds the
 * .NET NetworkInterface with the same name. It fills a scratch NetworkDynamicInfo through
 * ParseNetworkInterface, ParseInterface and ParseDHCPData, then reads the wireless radio state
 * through WlanClient. The scratch values are copied into a fresh NetworkDynamicInfo, records are
 * grouped by ItemId (built from the PnP device id), and one record per group is kept.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Management;

using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Holds only a logger, so each call queries WMI and the .NET interface list afresh and no adapter
/// state carries over between calls.
/// </summary>
public class NetworkDynamicInfoRetriever : INetworkDynamicInfoRetriever
{
    private readonly IDtpLog _log;

    public NetworkDynamicInfoRetriever(IDtpLog log)
    {
        _log = log;
    }

    /// <summary>
    /// Fills the traffic counters and addresses for one interface, and a null interface leaves
    /// dynamicInfo untouched. Any exception is logged and swallowed, so fields set before the
    /// failure stay set.
    /// </summary>
    private void ParseNetworkInterface(NetworkDynamicInfo dynamicInfo,System.Net.NetworkInformation.NetworkInterface? currentInterface)
    {
        if (currentInterface == null)
        {
            return;
        }

        try
        {
            // Null when the interface has no IP properties. This is checked only after the
            // statistics are read, so counters are filled even for an interface with no addresses.
            UnicastIPAddressInformationCollection? unicastIPAddresses = currentInterface.GetIPProperties()?.UnicastAddresses;

            // NetworkInformation
            var stat = currentInterface.GetIPStatistics();

            if (stat != null)
            {
                dynamicInfo.NumberOfPacketsReceived = stat.UnicastPacketsReceived;
                dynamicInfo.NumberOfPacketsSent = stat.UnicastPacketsSent;
                dynamicInfo.BytesReceived = stat.BytesReceived;
                dynamicInfo.BytesSent = stat.BytesSent;

                dynamicInfo.NumberOfOutPacketsDiscarded = stat.OutgoingPacketsDiscarded;
                dynamicInfo.NumberOfOutPacketsError = stat.OutgoingPacketsWithErrors;

                dynamicInfo.NumberOfInPacketsDiscarded = stat.IncomingPacketsDiscarded;
                dynamicInfo.NumberOfInPacketsError = stat.IncomingPacketsWithErrors;

                // Example: 1,000 bytes received and 400 bytes sent give a BytesTotal of 1,400.
                dynamicInfo.BytesTotal = stat.BytesReceived + stat.BytesSent;
            }


            if (unicastIPAddresses == null || unicastIPAddresses.Any() == false)
            {
                return;
            }

            // The mask is taken from the last unicast entry in the collection, not from the IPv4
            // entry chosen in the loop below.
            dynamicInfo.IPv4Mask = unicastIPAddresses.Last()?.IPv4Mask?.ToString();

            foreach (var addrinfo in from addrinfo in unicastIPAddresses.Select(x => x.Address)
                                     where addrinfo != null
                                     select addrinfo)
            {
                // Each IPv4 entry overwrites the one before it, so the last IPv4 address wins,
                // while every IPv6 address is appended to the list. Other address families are
                // ignored.
                if (addrinfo.AddressFamily == AddressFamily.InterNetwork)
                {
                    _log.Debug($"Device IPv4 Address : {addrinfo}");
                    dynamicInfo.IPv4Address = addrinfo.ToString();
                }
                else if (addrinfo.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    _log.Debug($"Device IPv6 Address : {addrinfo}");
                    dynamicInfo.IPv6Address.Add(addrinfo.ToString());
                }
            }
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Network information.").Debug(e, nameof(ParseNetworkInterface));
        }
    }

    /// <summary>
    /// Joins WMI Win32_NetworkAdapterConfiguration rows to the interface by its SettingID, then
    /// reads lease lifetime from the interface's own unicast entries.
    /// </summary>
    private static void ParseDHCPData(NetworkDynamicInfo dynamicInfo, System.Net.NetworkInformation.NetworkInterface currentInterface)
    {
        // Queries every Win32_NetworkAdapterConfiguration row. There is no try in this method, so
        // a WMI or cast failure propagates to the catch in CreateNetworkDynamicDataEx.
        var helper = new SmarterWmiHelper("Win32_NetworkAdapterConfiguration");

        using var adapters = helper.Get();

        if (adapters is null)
        {
            // With no WMI rows, the return also skips the lease lifetime loop at the end, so no
            // DHCP field is written.
            return;
        }

        foreach (ManagementObject data in adapters)
        {
            // The row whose SettingID equals the interface id belongs to this interface.
            if (string.Equals(data.GetValueOrDefault<string>("SettingID"), currentInterface.Id, StringComparison.OrdinalIgnoreCase))
            {
                dynamicInfo.DHCPEnabled = data.GetValueOrDefault<bool>("DHCPEnabled");

                dynamicInfo.IPEnabled = data.GetValueOrDefault<bool>("IPEnabled");

                string leaseExpires = data.GetValueOrDefault<string>("DHCPLeaseExpires");

                // Empty or missing lease text maps to null, so the timestamp field stays unset
                // rather than holding a default date.
                Timestamp? leaseExpiryTime = string.IsNullOrEmpty(leaseExpires) ? null : leaseExpires.ConvertToUtcDateTime().ToTimestamp();

                dynamicInfo.DHCPLeaseExpiryDataTime = leaseExpiryTime;

                string leaseObtained = data.GetValueOrDefault<string>("DHCPLeaseObtained");

                Timestamp? leaseObtainedTime = string.IsNullOrEmpty(leaseObtained) ? null : leaseObtained.ConvertToUtcDateTime().ToTimestamp();

                dynamicInfo.DHCPLeaseObtainedDateTime = leaseObtainedTime;

                dynamicInfo.DHCPServer = data.GetValueOrDefault<string>("DHCPServer") ?? string.Empty;

                // True exactly when a non-empty server string was read; a missing value was
                // already turned into an empty string above.
                dynamicInfo.HasDHCPServer = string.IsNullOrEmpty(dynamicInfo.DHCPServer) ? false : true;

                // default gateway list in a array
                var gateway = data.Properties["DefaultIPGateway"].Value;

                if (gateway != null)
                {
                    // DefaultIPGateway is cast to a string array, and each gateway is appended in
                    // the order WMI returns them.
                    foreach (string s in (string[])gateway)
                    {
                        dynamicInfo.Gateway.Add(s);
                    }
                }
            }
        }

        // From: System. Net. NetworkInformation.UnicastIPAddressInformation.DhcpLeaseLifetime
        foreach (var uniInfo in currentInterface.GetIPProperties().UnicastAddresses)
        {
            // Both branches store the lifetime, and only the flag differs. Each entry overwrites
            // the last one, so the last unicast entry decides. For example, entries of 86400 and
            // then 0 seconds end with 0 and DHCPLeaseObtained false.
            if (uniInfo.DhcpLeaseLifetime != 0)
            {
                dynamicInfo.DHCPLeasedTimeInSeconds = uniInfo.DhcpLeaseLifetime;
                dynamicInfo.DHCPLeaseObtained = true;
            }
            else
            {
                dynamicInfo.DHCPLeasedTimeInSeconds = uniInfo.DhcpLeaseLifetime;
                dynamicInfo.DHCPLeaseObtained = false;
            }
        }


        return;
    }

    /// <summary>
    /// Sets the WINS fields for one interface. Exceptions are logged and swallowed.
    /// </summary>
    private void ParseInterface(NetworkDynamicInfo dynamicInfo, System.Net.NetworkInformation.NetworkInterface currentInterface)
    {
        try
        {
            IPInterfaceProperties properties = currentInterface?.GetIPProperties();

            // WINS counts as enabled only when the interface is non-null, supports IPv4 and its
            // IPv4 properties report UsesWins. Any other case takes the branch that clears all
            // WINS fields.
            bool winsEnabled = currentInterface != null && currentInterface.Supports(NetworkInterfaceComponent.IPv4)
                               && properties?.GetIPv4Properties()?.UsesWins == true;

            if (winsEnabled)
            {
                _log.Debug("WindowsInternetNameService: AVAILABLE");
                dynamicInfo.WindowsInternetNameServiceAvailability = true;


                IPAddressCollection winsServers = properties.WinsServersAddresses;

                var winsServerAddresses = winsServers?.Select(x => x is not null ? x.ToString() : null);

                // Counts only non-empty addresses, because the continue skips the increment.
                int i = 0;
                foreach (var serverAddr in winsServerAddresses)
                {
                    if (string.IsNullOrEmpty(serverAddr))
                    {
                        continue;
                    }

                    // Example: servers [A, empty, B, C, D] give primary A and secondary B. Other
                    // ends as D, because each later address overwrites it.
                    if (i == 0)
                    {
                        _log.Debug("Primary WindowsInternetNameService: AVAILABLE");
                        dynamicInfo.PrimaryWindowsInternetNameServiceAvailablity = true;

                        _log.Debug("Primary WindowsInternetNameService Address: " + serverAddr);
                        dynamicInfo.PrimaryWindowsInternetNameServiceAddress = serverAddr;
                    }
                    else if (i == 1)
                    {
                        _log.Debug("Secondary WindowsInternetNameService: AVAILABLE");
                        dynamicInfo.SecondaryWindowsInternetNameServiceAvailablity = true;

                        _log.Debug("Secondary WindowsInternetNameService Address: " + serverAddr);
                        dynamicInfo.SecondaryWindowsInternetNameServiceAddress = serverAddr;
                    }
                    else
                    {
                        _log.Debug($"Other > [{i}] WindowsInternetNameService Address: {serverAddr}");
                        dynamicInfo.OtherWindowsInternetNameServiceAddress = serverAddr;
                    }
                    i++;
                }
            }
            else
            {
                _log.Debug("WindowsInternetNameService: UNAVAILABLE");
                dynamicInfo.WindowsInternetNameServiceAvailability = false;
                dynamicInfo.PrimaryWindowsInternetNameServiceAvailablity = false;
                dynamicInfo.SecondaryWindowsInternetNameServiceAvailablity = false;
                dynamicInfo.OtherWindowsInternetNameServiceAddress = string.Empty;
                dynamicInfo.PrimaryWindowsInternetNameServiceAddress = string.Empty;
                dynamicInfo.SecondaryWindowsInternetNameServiceAddress = string.Empty;
            }
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Network information.").Debug(e, nameof(ParseInterface));
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when WMI returns no MSFT_NetAdapter rows. Otherwise it
    /// returns one record per distinct ItemId, and adapters whose record could not be built are
    /// skipped.
    /// </summary>
    public List<NetworkDynamicDataEx> GetNetworkDynamicInfo()
    {
        var helper = new SmarterWmiHelper("root\\StandardCimv2", "MSFT_NetAdapter");

        using var adapters = helper.Get();


        if (adapters is null || adapters.Any() == false)
        {
            return null;
        }
        else
        {
            // The capacity is the adapter count. The list can end up shorter, because failed
            // adapters are skipped.
            List<NetworkDynamicDataEx> allPhysicalNetworkAdapterData = new List<NetworkDynamicDataEx>(adapters.Count());

            foreach (ManagementObject adapterObj in adapters)
            {
                NetworkDynamicDataEx networkDynamicDataEx = CreateNetworkDynamicDataEx(adapterObj);
                if (networkDynamicDataEx is null)
                {
                    _log.Error("Failure during the collection of Network information.").Debug("GetNetworkDynamicInfo: Fail to get this product info, skip to next.");
                    continue;
                }

                allPhysicalNetworkAdapterData.Add(networkDynamicDataEx);
            }

            List<NetworkDynamicDataEx> networkDynamicDataToReturn = new List<NetworkDynamicDataEx>();

            // Rows that share a PnP device id form one group, and one row per group is kept.
            foreach (IGrouping<ItemId, NetworkDynamicDataEx> networkMacAddressGroup in allPhysicalNetworkAdapterData.GroupBy(r => r.ItemId))
            {
                // Selecting Cellular if there is more than 1, get first; else select where not null / whitepsace - get first non null mac address
                if (networkMacAddressGroup.First().AdapterName.StartsWith("Cellular", StringComparison.OrdinalIgnoreCase))
                {
                    // Among cellular rows the alphabetically first name with a MAC wins; if
                    // none of them has a MAC, the alphabetically first row is used.
                    var cellulars = networkMacAddressGroup.OrderBy(cellular => cellular.AdapterName); // get the first
                    // Only the first row's name decides that a group is cellular; the names of the
                    // other rows are not checked.
                    networkDynamicDataToReturn.Add(cellulars.FirstOrDefault(cellular => !String.IsNullOrWhiteSpace(cellular.MacAddress))          // where Mac address is not null
                                                   ?? cellulars.First());

                    continue;
                }

                                                                            // Only 1 	   or more than one and one of them is Wi-Fi
                NetworkDynamicDataEx networkDynamicDataToReturnWhenNotNull = networkMacAddressGroup.Count() > 1 ?
                                                                             networkMacAddressGroup.FirstOrDefault(adapter => string.Equals(adapter.AdapterName, "Wi-Fi", StringComparison.OrdinalIgnoreCase)) ?? networkMacAddressGroup.First() :
                                                                             networkMacAddressGroup.First();

                // A non-cellular group with several rows prefers the row named exactly Wi-Fi,
                // ignoring case, and otherwise takes its first row. A single-row group keeps its
                // only row.
                networkDynamicDataToReturn.Add(networkDynamicDataToReturnWhenNotNull);
            }

            return networkDynamicDataToReturn;
        }
    }

    /// <summary>
    /// Builds one record from a WMI adapter row. It returns null only when the outer try fails.
    /// Failures inside the inner try are logged and leave the remaining fields at their defaults.
    /// </summary>
    private NetworkDynamicDataEx CreateNetworkDynamicDataEx(ManagementObject adapterObj)
    {
        try
        {
            NetworkDynamicInfo dynamicInfo = new NetworkDynamicInfo();
            bool connected = false;
            string adapterID = adapterObj.GetValueOrDefault<string>("PnPDeviceID");
            int mediaConnectState = adapterObj.GetValueOrDefault<int>("MediaConnectState");
            string macAddress = adapterObj.GetValueOrDefault<string>("PermanentAddress");
            string adapterName = adapterObj.GetValueOrDefault<string>("Name");
            string deviceName = string.Empty;

            // Connected only when MediaConnectState is exactly 1; any other value counts as
            // disconnected.
            connected = mediaConnectState == 1;

            // This is speed Via MS WMI APIs
            try
            {
                dynamicInfo.CurrentSpeedInBps = adapterObj.GetValueOrDefault<ulong>("Speed"); // in bps

                // Integer division truncates: 1,000,000,000 bps gives 1000 Mbps, and 54,500,000
                // bps gives 54.
                dynamicInfo.SpeedInMbps = (adapterObj.GetValueOrDefault<long>("Speed")) / 1000000;

                dynamicInfo.PowerStatus = PowerStatusHelper.GetCurrentPowerStatus();

                deviceName = adapterObj.GetValueOrDefault<string>("InterfaceDescription");

                bool hasMatchingInterface = false;

                foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Matching is by equality with the WMI Name, so the first .NET interface whose
                    // name equals it is used and the loop stops.
                    if (string.Equals(adapterName, netInterface.Name.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        hasMatchingInterface = true;
                        // The three parsers write separate fields of the same dynamicInfo. Only
                        // ParseDHCPData lets exceptions escape, and those land in the catch below,
                        // which skips the radio lookup.
                        ParseNetworkInterface(dynamicInfo, netInterface);
                        ParseInterface(dynamicInfo, netInterface);
                        ParseDHCPData(dynamicInfo, netInterface);
                        break;
                    }
                }

                if (!hasMatchingInterface)
                {
                    // Without a matching .NET interface, the IPv4 address, WINS availability and
                    // DHCP flag are set explicitly to empty or false.
                    dynamicInfo.IPv4Address = string.Empty;
                    dynamicInfo.WindowsInternetNameServiceAvailability = false;
                    dynamicInfo.DHCPEnabled = false;
                }

                using WlanClient client = new WlanClient(_log);

                // The wireless interface is matched by its description, not by the name used
                // above. A null interface list or no match leaves RadioOn unset.
                var wlanInterface = client.Interfaces?.Where(x => string.Equals(deviceName, x.InterfaceInfo.InterfaceDescription, StringComparison.OrdinalIgnoreCase))?.FirstOrDefault();

                if (wlanInterface is not null)
                {
                    // Only the first PHY's software radio state is read, and RadioOn is true when
                    // its text contains On. A failed query throws and is caught below.
                    dynamicInfo.RadioOn = wlanInterface.RadioState.PhyRadioState[0].Dot11SoftwareRadioState.ToString().Contains("On");
                }
            }
            catch (Exception exception)
            {
                _log.Error("Failure during the collection of Network information.").Debug(exception, $"Dynamic Data Collection for {deviceName} - Network Adapter");
            }

            // ItemId comes from the PnP device id, so GetNetworkDynamicInfo groups the rows of the
            // same device together.
            NetworkDynamicDataEx networkDynamicDataToReturn = new NetworkDynamicDataEx()
            {
                ItemId = new ItemId($"NetworkAdapter_{adapterID}"),
                CollectionTime = DateTimeOffset.UtcNow,
                AdapterName = adapterName,
                MacAddress = macAddress,
            };

            // Copies the collected values into a fresh NetworkDynamicInfo. A field added to the
            // parsers must also be added here, or it will not reach the record.
            networkDynamicDataToReturn.Data = new NetworkDynamicInfo
            {
                ConnectionStatus = connected,
                DHCPEnabled = dynamicInfo.DHCPEnabled,
                IPv4Address = dynamicInfo.IPv4Address,
                NumberOfPacketsSent = dynamicInfo.NumberOfPacketsSent,
                NumberOfPacketsReceived = dynamicInfo.NumberOfPacketsReceived,
                BytesReceived = dynamicInfo.BytesReceived,
                BytesSent = dynamicInfo.BytesSent,
                NumberOfOutPacketsDiscarded = dynamicInfo.NumberOfOutPacketsDiscarded,
                NumberOfOutPacketsError = dynamicInfo.NumberOfOutPacketsError,
                NumberOfInPacketsDiscarded = dynamicInfo.NumberOfInPacketsDiscarded,
                NumberOfInPacketsError = dynamicInfo.NumberOfInPacketsError,
                DHCPLeasedTimeInSeconds = dynamicInfo.DHCPLeasedTimeInSeconds,
                WindowsInternetNameServiceAvailability = dynamicInfo.WindowsInternetNameServiceAvailability,
                PrimaryWindowsInternetNameServiceAvailablity = dynamicInfo.PrimaryWindowsInternetNameServiceAvailablity,
                PrimaryWindowsInternetNameServiceAddress = dynamicInfo.PrimaryWindowsInternetNameServiceAddress,
                SecondaryWindowsInternetNameServiceAvailablity = dynamicInfo.SecondaryWindowsInternetNameServiceAvailablity,
                SecondaryWindowsInternetNameServiceAddress = dynamicInfo.SecondaryWindowsInternetNameServiceAddress,
                OtherWindowsInternetNameServiceAddress = dynamicInfo.OtherWindowsInternetNameServiceAddress,
                IPv4Mask = dynamicInfo.IPv4Mask,
                DHCPLeaseObtained = dynamicInfo.DHCPLeaseObtained,
                CurrentSpeedInBps = dynamicInfo.CurrentSpeedInBps,
                DHCPLeaseExpiryDataTime = dynamicInfo.DHCPLeaseExpiryDataTime,
                DHCPLeaseObtainedDateTime = dynamicInfo.DHCPLeaseObtainedDateTime,
                HasDHCPServer = dynamicInfo.HasDHCPServer,
                DHCPServer = dynamicInfo.DHCPServer,
                IPEnabled = dynamicInfo.IPEnabled,
                SpeedInMbps = dynamicInfo.SpeedInMbps,
                PowerStatus = dynamicInfo.PowerStatus,
                BytesTotal = dynamicInfo.BytesTotal,
                RadioOn = dynamicInfo.RadioOn
            };

            // The list fields are appended after construction instead of being set in the
            // initializer.
            networkDynamicDataToReturn.Data.IPv6Address.Add(dynamicInfo.IPv6Address);
            networkDynamicDataToReturn.Data.Gateway.Add(dynamicInfo.Gateway);

            return networkDynamicDataToReturn;
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Network information.").Debug(e, $"{nameof(CreateNetworkDynamicDataEx)}: An exception occurred while creating {nameof(CreateNetworkDynamicDataEx)}");
            // Null tells GetNetworkDynamicInfo to skip this adapter.
            return null;
        }
    }
}
