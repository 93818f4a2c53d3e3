using System.Management;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Reads the fixed settings of each network adapter of WMI's MSFT_NetAdapter, under the same item id as its live state
/// (<see cref="NetworkDynamicInfoRetriever"/>), so the network analyzer can join the two.
/// </summary>
public class NetworkStaticInfoRetriever : INetworkStaticInfoRetriever
{
    // NDIS_PHYSICAL_MEDIUM values of MSFT_NetAdapter.NdisPhysicalMedium.
    private const uint NdisPhysicalMediumWirelessWan = 8;
    private const uint NdisPhysicalMediumNative802_11 = 9;
    private const uint NdisPhysicalMedium802_3 = 14;

    private readonly IDtpLog _log;

    public NetworkStaticInfoRetriever(IDtpLog log)
    {
        _log = log;
    }

    /// <summary>
    /// Returns null when WMI yields no adapters; an adapter whose record could not be built is skipped, and rows of one
    /// device are reported once.
    /// </summary>
    public List<NetworkStaticDataEx> GetAllNetworkStaticInfo()
    {
        using var adapters = new SmarterWmiHelper("root\\StandardCimv2", "MSFT_NetAdapter").Get();
        if (adapters is null || !adapters.Any())
        {
            return null;
        }

        var result = new List<NetworkStaticDataEx>();
        foreach (ManagementObject adapter in adapters)
        {
            try
            {
                string deviceInstanceId = adapter.GetValueOrDefault<string>("PnPDeviceID");
                var itemId = new ItemId($"NetworkAdapter_{deviceInstanceId}");
                if (result.Any(x => x.ItemId == itemId))
                {
                    continue;
                }

                result.Add(new NetworkStaticDataEx
                {
                    ItemId = itemId,
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = new NetworkStaticInfo
                    {
                        AdapterName = adapter.GetValueOrDefault<string>("Name"),
                        MACAddress = adapter.GetValueOrDefault<string>("PermanentAddress"),
                        PhysicalMedium = GetPhysicalMedium(adapter),
                        DeviceInstanceId = deviceInstanceId,
                    },
                });
            }
            catch (Exception e)
            {
                _log.Error(NetworkCollector.ErrorMessage).Debug(e, $"{nameof(GetAllNetworkStaticInfo)}: Fail to get this adapter info, skip to next.");
            }
        }

        return result;
    }

    private static PhysicalMedium GetPhysicalMedium(ManagementObject adapter)
    {
        if (adapter.GetValueOrDefault("Virtual", false))
        {
            return PhysicalMedium.Virtual;
        }

        return adapter.GetValueOrDefault<uint>("NdisPhysicalMedium") switch
        {
            NdisPhysicalMedium802_3 => PhysicalMedium.WiredLan,
            NdisPhysicalMediumNative802_11 => PhysicalMedium.WirelessLan,
            NdisPhysicalMediumWirelessWan => PhysicalMedium.WirelessWan,
            _ => PhysicalMedium.Unknown,
        };
    }
}
