using System.Diagnostics.CodeAnalysis;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using DotNext.Collections.Generic;
using MbnApi;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Defines methods for retrieving static information about Wireless Wide Area Network (WWAN) devices.
/// </summary>
public interface IWWANStaticDataRetriever
{
    /// <summary>
    /// Retrieves a list of static information for all available WWAN interfaces.
    /// </summary>
    /// <returns>
    /// A list of <see cref="WWANStaticDataEx"/> objects containing static details about each WWAN interface.
    /// </returns>
    List<WWANStaticDataEx> GetAllWWANStaticData();
}

/// <summary>
/// Provides methods to retrieve static information about Wireless Wide Area Network (WWAN) devices
/// by interacting with the WWAN interface through COM components.
/// </summary>
public class WWANStaticDataRetriever : DebugExProperty, IWWANStaticDataRetriever
{
    private readonly IDtpLog _log;
    private readonly IWWANUtility _utility;

    /// <summary>
    /// Each entry maps one bit of the modem's data-class field to a technology. A bit matches when
    /// the value ANDed with bitMask equals bitCheck. Example: a data class of 0b1001 yields Gprs and
    /// Hsdpa.
    /// </summary>
    private readonly IReadOnlyList<DataClassRecord> _mbnDataClassList =
    [
        new DataClassRecord
        {
            // The None entry masks every bit and expects zero, so it matches only when the data
            // class is exactly 0 and never alongside another entry.
            bitMask = uint.MaxValue,
            bitCheck = 0b00000000000000000000000000000000,
            dataClass = MbnDataClass.None,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000000000001,
            bitCheck = 0b00000000000000000000000000000001,
            dataClass = MbnDataClass.Gprs,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000000000010,
            bitCheck = 0b00000000000000000000000000000010,
            dataClass = MbnDataClass.Edge,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000000000100,
            bitCheck = 0b00000000000000000000000000000100,
            dataClass = MbnDataClass.Umts,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000000001000,
            bitCheck = 0b00000000000000000000000000001000,
            dataClass = MbnDataClass.Hsdpa,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000000010000,
            bitCheck = 0b00000000000000000000000000010000,
            dataClass = MbnDataClass.Hsupa,
        },

        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000000100000,
            bitCheck = 0b00000000000000000000000000100000,
            dataClass = MbnDataClass.Lte,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000001000000,
            bitCheck = 0b00000000000000000000000001000000,
            dataClass = MbnDataClass._5GNonStandalone,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000000000000010000000,
            bitCheck = 0b00000000000000000000000010000000,
            dataClass = MbnDataClass._5GStandalone,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000010000000000000000,
            bitCheck = 0b00000000000000010000000000000000,
            dataClass = MbnDataClass._1XRtt,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000000100000000000000000,
            bitCheck = 0b00000000000000100000000000000000,
            dataClass = MbnDataClass._1XEvDo,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000001000000000000000000,
            bitCheck = 0b00000000000001000000000000000000,
            dataClass = MbnDataClass._1XEvDoRevA,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000010000000000000000000,
            bitCheck = 0b00000000000010000000000000000000,
            dataClass = MbnDataClass._1XXevDv,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000000100000000000000000000,
            bitCheck = 0b00000000000100000000000000000000,
            dataClass = MbnDataClass._3XRtt,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000001000000000000000000000,
            bitCheck = 0b00000000001000000000000000000000,
            dataClass = MbnDataClass._1XEvDoRevB,
        },
        new DataClassRecord
        {
            bitMask = 0b00000000010000000000000000000000,
            bitCheck = 0b00000000010000000000000000000000,
            dataClass = MbnDataClass.Umb,
        },
        new DataClassRecord
        {
            bitMask = 0b10000000000000000000000000000000,
            bitCheck = 0b10000000000000000000000000000000,
            dataClass = MbnDataClass.Custom,
        },
    ];

    /// <summary>
    /// Initializes a new instance of the <see cref="WWANStaticDataRetriever"/> class.
    /// </summary>
    /// <param name="log">The logger instance to use for logging operations.</param>
    public WWANStaticDataRetriever(IDtpLog log)
        : base(log)
    {
        _log = log;
        _utility = new WWANUtility(log);
    }

    /// <summary>
    /// Retrieves a list of WWAN static data for all available WWAN interfaces.
    /// </summary>
    /// <returns>
    /// A list of <see cref="WWANStaticDataEx"/> objects containing static details about each WWAN interface.
    /// </returns>
    public List<WWANStaticDataEx>? GetAllWWANStaticData()
    {
        // Null means the connection manager could not be created or queried. The caller gets null,
        // not an empty list, so it can tell "no WWAN stack" apart from "no modems".
        IMbnConnection[]? cList = _utility.GetImbInterfaceData();
        if (cList == null)
        {
            return null;
        }

        // Modems that fail are skipped, so the list can hold fewer entries than there are
        // connections, and it is empty when none succeed.
        var list = new List<WWANStaticDataEx>(cList.Length);
        foreach (IMbnConnection connection in cList)
        {
            WWANStaticDataEx? wwanStaticData = CreateWWANStaticDataEx(connection);
            if (wwanStaticData == null)
            {
                // The failure is logged per connection and the loop goes on, so one bad modem
                // never stops the others from being collected.
                _log.Error("Failure during the collection of Wireless Wide Area Network information.").Debug($"GetAllWWANStaticData: Fail to get WWAN static data, skip {connection?.InterfaceID} to next.");
                continue;
            }

            list.Add(wwanStaticData);
        }

        return list;
    }

    private WWANStaticDataEx? CreateWWANStaticDataEx(IMbnConnection connection)
    {
        try
        {
            // A missing interface means there is no capability data for this connection, so the
            // whole entry is dropped rather than filled with defaults.
            IMbnInterface? mInterface = _utility.GetMobileInterface(connection);
            if (mInterface == null)
            {
                return null;
            }

            MBN_INTERFACE_CAPS capability = mInterface.GetInterfaceCapability();

            // The model string doubles as the description fed to the PnP lookup. An empty value
            // makes that lookup fall back to the interface ID without querying CIM.
            var fileModel = string.IsNullOrEmpty(capability.model) ? string.Empty : capability.model;

            // The result becomes part of the item ID below, so it stays stable across runs only
            // while the same CIM match (or the fallback interface ID) is returned.
            var pnpDeviceId = _utility.GetWWanPnPDeviceIdOrDefault(fileModel, connection.InterfaceID);

            var ret = new WWANStaticDataEx
            {
                ItemId = new ItemId($"Wwan_{pnpDeviceId}"),
                CollectionTime = DateTimeOffset.UtcNow,
                Data = new WWANStaticData
                {
                    DeviceInstanceId = pnpDeviceId,
                },
            };

            // Each field is filled in its own TryGet, so one failing property is logged and left
            // at its default while the rest are still set.
            _utility.TryGet(() => ret.Data.InterfaceId = connection.InterfaceID, nameof(ret.Data.InterfaceId));

            // A device ID that is not purely numeric, or too large for a long, is stored as 0 and
            // not reported as a failure.
            _utility.TryGet(() => ret.Data.IMEINumber = long.TryParse(capability.deviceID, out var value) ? value : 0, nameof(ret.Data.IMEINumber));

            _utility.TryGet(() => ret.Data.Model = GetNonEmptyOrNull(capability.model), nameof(ret.Data.Model));

            _utility.TryGet(() => ret.Data.Manufacturer = GetNonEmptyOrNull(capability.manufacturer), nameof(ret.Data.Manufacturer));

            _utility.TryGet(() => ret.Data.FirmwareVersion = GetNonEmptyOrNull(capability.firmwareInfo), nameof(ret.Data.FirmwareVersion));

            _utility.TryGet(() => ret.Data.CellularClass = (MbnCellularClass)capability.cellularClass, nameof(ret.Data.CellularClass));

            _utility.TryGet(
                getter: () =>
                {
                    // The records are tested in list order, so entries are added in that order and
                    // not sorted by bit value.
                    ret.Data.DataClass.AddAll(_mbnDataClassList
                        .Where(x => x.bitCheck == (capability.dataClass & x.bitMask))
                        .Select(x => x.dataClass));
                },
                name: nameof(ret.Data.DataClass));

            // 仅当 Data.DataClass 包含 MbnDataClass.Custom 时才添加自定义数据类
            if (ret.Data.DataClass.Contains(MbnDataClass.Custom))
            {
                // The custom data-class text is copied only when the Custom bit was decoded. If
                // the DataClass getter above failed, this is skipped even when the bit is set.
                ret.Data.CustomDataClass = capability.customDataClass;
            }

            return ret;
        }
        catch (Exception ex)
        {
            // Any exception that escapes the per-field TryGet calls, such as from the capability
            // query or building the item, drops this modem and returns null to the loop.
            _log.Error("Failure during the collection of Wireless Wide Area Network information.").Debug($" An exception occurred while creating {nameof(CreateWWANStaticDataEx)}: {ex}");
            return null;
        }
    }

    /// <summary>
    /// Empty and null both become null, so a field the modem leaves blank is stored as absent
    /// rather than as an empty string.
    /// </summary>
    private static string? GetNonEmptyOrNull(string value)
    {
        return string.IsNullOrEmpty(value) ? null : value;
    }

    /// <summary>
    /// Represents a record for mapping data class masks to MbnDataClass enumeration values.
    /// </summary>
    private record DataClassRecord
    {
        /// <summary>
        /// bitMask selects the bits to test, and bitCheck is the value those bits must hold for a
        /// match.
        /// </summary>
        public uint bitMask;
        public uint bitCheck;
        public MbnDataClass dataClass;
    }
}
