/*
 * Reads Windows services through a WMI query of the Win32_Service class in root\CIMV2. Each
 * service becomes a WindowsServiceInfoEx with an item id and a UTC collection time.
 * GetAllWindowsServiceInfo copies each service's name, display name, description and path, and
 * maps its type, state and start mode text onto enums, falling back to unknown members when
 * parsing fails. A query that yields no result gives an empty list, while any exception is logged
 * and gives null.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Holds one service record together with an item id built from its service name and the UTC time
/// it was read.
/// </summary>
public class WindowsServiceInfoEx
{
    public ItemId ItemId { get; set; }

    public DateTimeOffset CollectionTime { get; set; }

    public WindowsServiceInfo Data { get; set; }
}

public class WindowsServiceRetriever : DebugExProperty, IWindowsServiceRetriever
{
    private readonly IDtpLog _log;

    public WindowsServiceRetriever(IDtpLog log) : base(log) => _log = log;

    public IEnumerable<WindowsServiceInfoEx> GetAllWindowsServiceInfo()
    {
        try
        {
            List<WindowsServiceInfoEx> serviceInfoList = new();

            // The using block disposes the WMI results on every exit, including the early return
            // and a thrown exception.
            using (DisposableEnumerable<System.Management.ManagementObject>? wmiRes = WmiQueryHelper.GetWmiData(@"root\CIMV2", "Win32_Service"))
            {
                if (wmiRes is null)
                {
                    return serviceInfoList;
                }

                foreach (System.Management.ManagementObject wmiObj in wmiRes)
                {
                    string? name = wmiObj.GetValueOrDefault<string>("Name");
                    string? serviceType = wmiObj.GetValueOrDefault<string>("ServiceType");
                    // WMI reports the type as spaced words, so spaces are stripped before a
                    // case-insensitive parse. For example, "Own Process" becomes "OwnProcess". A
                    // missing value fails to parse and maps to Unknown.
                    if (!Enum.TryParse(serviceType?.Replace(" ", string.Empty), true, out Datatypes.WindowsServiceType outServiceType))
                    {
                        outServiceType = Datatypes.WindowsServiceType.Unknown;
                    }

                    // Services sharing a Name get the same item id. Capability entries are added
                    // to the record's existing collection, tagging it as Software and Service.
                    serviceInfoList.Add(new WindowsServiceInfoEx
                    {
                        ItemId = new ItemId($"WindowsService_{name}"),
                        CollectionTime = DateTime.UtcNow,
                        Data = new WindowsServiceInfo
                        {
                            ServiceName = name,
                            Name = wmiObj.GetValueOrDefault<string>("DisplayName"),
                            Description = wmiObj.GetValueOrDefault<string>("Description"),
                            Type = outServiceType,
                            Status = Enum.TryParse(wmiObj.GetValueOrDefault<string>("State"), true, out WindowsServiceInfo.Types.WindowsServiceStatus outStatus) ? outStatus : WindowsServiceInfo.Types.WindowsServiceStatus.UnknownStatus,
                            StartMode = Enum.TryParse(wmiObj.GetValueOrDefault<string>("StartMode"), true, out WindowsServiceInfo.Types.WindowsServiceStartMode outStartMode) ? outStartMode : WindowsServiceInfo.Types.WindowsServiceStartMode.UnknownStartMode,
                            Path = wmiObj.GetValueOrDefault<string>("PathName"),
                            Capability =
                            {
                                "Software",
                                "Service"
                            }
                        }
                    });
                }

                return serviceInfoList;
            }
        }
        catch (Exception e)
        {
            // A failure in the query or the enumeration is logged at error level, with the
            // exception at debug level. The caller then gets null, not a partial list.
            _log.Error("Failure during the collection of Software Inventory information.")
                .Debug($"{nameof(GetAllWindowsServiceInfo)}: {e}");
            return null;
        }
    }
}
