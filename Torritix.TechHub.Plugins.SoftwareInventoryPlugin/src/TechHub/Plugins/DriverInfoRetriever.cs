/*
 * Builds a driver inventory by joining three Windows sources. GetAllDriverInfo first fills a map
 * from each device's first hardware ID to its install date, provider and version using SetupAPI.
 * It then builds a map from device ID to Configuration Manager error code using Win32_PnPEntity.
 * Last, it walks the Win32_PnPSignedDriver rows and hands each row that survives de-duplication to
 * CreateDriverInfoEx, which combines the WMI fields with the two maps. Both maps are built once
 * per call and only read after that.
 */
namespace Torritix.TechHub.Plugins;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.Versioning;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using PInvoke;

/// <summary>
/// A interface class.
/// </summary>
public interface IDriverInfoRetriever
{
    /// <summary>Get all the driver information.</summary>
    /// <returns>A list of all the driver information.</returns>
    List<DriverInfoEx> GetAllDriverInfo();
}

/// <summary>
/// A class that retrieves the driver information.
/// </summary>
public class DriverInfoRetriever : DebugExProperty, IDriverInfoRetriever
{
    private readonly IDtpLog _log;

    /// <summary>
    /// Initializes a new instance of the <see cref="DriverInfoRetriever"/> class.
    /// </summary>
    /// <param name="log">The log.</param>
    public DriverInfoRetriever(IDtpLog log)
        : base(log)
    {
        _log = log;
    }

    /// <summary>Get all the driver information.</summary>
    /// <returns>A list of all the driver information.</returns>
    public List<DriverInfoEx> GetAllDriverInfo()
    {
        // Keyed by the first hardware ID of each SetupAPI device and filled in place by
        // GetDeviceInformation. It is later looked up with the WMI HardwareID value, so a driver
        // gets an install date only when the two strings match exactly.
        var hardwareIdDriverList = new Dictionary<string, DriverInformation>();
        this.GetDeviceInformation(hardwareIdDriverList);

        _log.Debug("DriverInfo:GetAllDriverInfo").Debug($"Created the hardwareList with {hardwareIdDriverList.Count} values");

        // Unlike the driver query below, a failed Win32_PnPEntity query yields an empty map, so
        // drivers are still returned, just without error codes.
        var errorCodes = this.GetConfigManagerErrorCode();

        // There are SOO many properties we could grab here...
        // https://docs.microsoft.com/en-us/windows/win32/cimwin32prov/win32-pnpsigneddriver
        using var driverObjects = new SmarterWmiHelper("Win32_PnPSignedDriver").Get();

        // A null result from the signed-driver query aborts the whole collection instead of
        // returning a partial list.
        if (driverObjects == null)
        {
            _log.Error("Failure during the collection of Software Inventory information.").Debug("Unknown error during WMI query");
            throw new NotSupportedException("Unknown error during WMI query");
        }

        var ret = new List<DriverInfoEx>();
        // Increments for every row that reaches CreateDriverInfoEx, including rows it rejects, so
        // ItemIds can have gaps: with three rows where the second lacks a HardwareID, the results
        // are Driver_0 and Driver_2.
        int index = 0;

        // Keep track of the devices added to ret, based on the device ID and device name.
        var devicesIDAdded = new List<string>();
        var devicesNameAdded = new List<string>();
        // Rows are filtered twice: a repeated DeviceID is skipped, and among new IDs a repeated
        // DeviceName is skipped, so the first row for each name wins; a row dropped for its name
        // still records its DeviceID.
        foreach (ManagementObject driverObj in driverObjects)
        {
            // A missing DeviceID goes into the list as null, so only the first row without a
            // DeviceID passes the check below.
            string deviceID = driverObj.GetValueOrDefault<string>("DeviceID")!;

            // Handle duplicated device ID
            if (!devicesIDAdded.Contains(deviceID))
            {
                devicesIDAdded.Add(deviceID);
                string deviceName = driverObj.GetValueOrDefault<string>("DeviceName")!;

                // Handle inconsistent device IDs, such as USB2514B HUB which should be removed.
                if (!devicesNameAdded.Contains(deviceName))
                {
                    devicesNameAdded.Add(deviceName);
                    var info = CreateDriverInfoEx(errorCodes, hardwareIdDriverList, driverObj, index++);

                    if (info != null)
                    {
                        ret.Add(info);
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns null when the row has no HardwareID or when any step throws; the exception is logged
    /// and swallowed so one bad row does not stop the loop.
    /// </summary>
    [SupportedOSPlatform("windows10.0.10240.0")]
    private DriverInfoEx CreateDriverInfoEx(Dictionary<string, uint> errorCodes, Dictionary<string, DriverInformation> hardwareIdDriverList, ManagementBaseObject driverObj, int index)
    {
        try
        {
            // https://docs.microsoft.com/en-us/windows/win32/cimwin32prov/win32-pnpsigneddriver
            var hardwareId = driverObj.GetValueOrDefault<string>("HardwareID");
            if (string.IsNullOrEmpty(hardwareId))
            {
                return null;
            }

            var ret = new DriverInfoEx
            {
                ItemId = new ItemId($"Driver_{index}"),
                CollectionTime = DateTimeOffset.UtcNow,
                Info = new DriverInfo
                {
                    Name = driverObj.GetValueOrDefault<string>("DeviceName"),
                    Publisher = driverObj.GetValueOrDefault<string>("Manufacturer"),
                    Version = driverObj.GetValueOrDefault<string>("DriverVersion"),
                },
            };

            // SetupAPI data is the only source of the install date, while publisher and version
            // are taken from it only when WMI left them empty.
            if (hardwareIdDriverList.TryGetValue(hardwareId, out var deviceInfo))
            {
                // Timestamp.FromDateTime requires a UTC kind, so the SetupAPI value is relabelled
                // as UTC without shifting its clock time.
                ret.Info.InstallDate = Timestamp.FromDateTime(DateTime.SpecifyKind(deviceInfo.InstallDate, DateTimeKind.Utc));

                // I hate this, but in some cases (the Test Unit), the DISM commands listed in the DeviceEnumeration class fail,
                // but the "DriverProvider" and "DriverVersion" can be successfully pulled from the earlier WMI command.
                // So only replace the publisher and version fields IF they are empty/null.
                if (string.IsNullOrEmpty(ret.Info.Publisher))
                {
                    ret.Info.Publisher = deviceInfo.DriverProvider;
                }

                if (string.IsNullOrEmpty(ret.Info.Version))
                {
                    ret.Info.Version = deviceInfo.DriverVersion;
                }
            }

            // https://docs.microsoft.com/en-us/windows/win32/cimwin32prov/win32-pnpentity
            var deviceID = driverObj.GetValueOrDefault<string>("DeviceID");
            // Drivers whose DeviceID is not in the Win32_PnPEntity map keep the default
            // ConfigManagerErrorCode.
            if (!string.IsNullOrEmpty(deviceID) && errorCodes.TryGetValue(deviceID, out var errorCode))
            {
                ret.Info.ConfigManagerErrorCode = errorCode;
            }

            return ret;
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Software Inventory information.").Debug(e, "CreateDriverInfoEx: An exception occurred while creating DriverInfoEx.");
        }

        return null;
    }

    [SupportedOSPlatform("windows10.0.10240.0")]
    private Dictionary<string, uint> GetConfigManagerErrorCode()
    {
        // Entities with a null or empty DeviceID are left out of the returned map.
        using var deviceObjects = new SmarterWmiHelper("Win32_PnPEntity").Get();

        if (deviceObjects == null)
        {
            return new Dictionary<string, uint>();
        }

        var ret = new Dictionary<string, uint>();

        foreach (ManagementObject deviceObj in deviceObjects)
        {
            var deviceid = deviceObj.GetValueOrDefault<string>("DeviceID");
            if (!string.IsNullOrEmpty(deviceid))
            {
                ret.Add(deviceid, deviceObj.GetValueOrDefault<uint>("ConfigManagerErrorCode"));
            }
        }

        return ret;
    }

    /// <summary>
    /// Enumerates every device in every setup class (an empty class GUID with DIGCF_ALLCLASSES) and
    /// records its data under its first hardware ID; when several devices share that ID, the first
    /// one enumerated is kept. If the device list cannot be opened, the map is left unchanged.
    /// </summary>
    [SupportedOSPlatform("windows10.0.10240.0")]
    private void GetDeviceInformation(Dictionary<string, DriverInformation> hardwareIdDriverList)
    {
        var guid = Guid.Empty;

        // INVALID_HANDLE_VALUE = -1
        var invalidHandleValue = (nint)(-1);

        var hdevinfo = Setupapi.SetupDiGetClassDevs(ref guid, null, nint.Zero, Setupapi.DIGCF.DIGCF_ALLCLASSES);

        // SetupDiGetClassDevs signals failure with INVALID_HANDLE_VALUE, so the handle is compared
        // with -1 at both 64-bit and 32-bit width.
        if (invalidHandleValue.ToInt64() == hdevinfo.ToInt64() && invalidHandleValue.ToInt32() == hdevinfo.ToInt32())
        {
            return;
        }

        var didata = default(Setupapi.SpDevInfoData);
        // SetupAPI needs the structure size set before enumeration; the same struct is reused and
        // overwritten for each index.
        didata.Size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(didata);

        // Enumeration stops at the first index for which SetupDiEnumDeviceInfo returns false.
        for (int i = 0; Setupapi.SetupDiEnumDeviceInfo(hdevinfo, (uint)i, ref didata); i++)
        {
            var hardwareIDs = DeviceEnumeration.GetDeviceProperty<string>(hdevinfo, didata, DeviceEnumeration.DevPropKeyDeviceHardwareIds);
            if (string.IsNullOrEmpty(hardwareIDs))
            {
                continue;
            }

            // Splitting on the NUL character with empty entries removed separates the multi-string
            // property into individual IDs, and only the first becomes the key.
            var hardwareID = hardwareIDs.Split(new char[1], StringSplitOptions.RemoveEmptyEntries)[0];

            if (!hardwareIdDriverList.ContainsKey(hardwareID))
            {
                var driverInfo = new DriverInformation
                {
                    InstallDate = DeviceEnumeration.GetDeviceProperty<DateTime>(hdevinfo, didata, DeviceEnumeration.DevPropKeyDeviceInstallDate),
                    DriverProvider = DeviceEnumeration.GetDeviceProperty<string>(hdevinfo, didata, DeviceEnumeration.DevPropKeyDeviceDriverProvider),
                    DriverVersion = DeviceEnumeration.GetDeviceProperty<string>(hdevinfo, didata, DeviceEnumeration.DevPropKeyDeviceDriverVersion),
                };

                hardwareIdDriverList.Add(hardwareID.ToString(), driverInfo);
                _log.Debug("DriverInfo:GetDeviceInformation").Debug("Added to hardwareList: " + hardwareID + " ");
            }
        }

        // Cleanup
        Setupapi.SetupDiDestroyDeviceInfoList(hdevinfo);
    }

    // This is to collect DriverProvider and DriverVersion
    private class DriverInformation
    {
        /// <summary>
        /// Holds the SetupAPI values for one hardware ID until CreateDriverInfoEx reads them.
        /// </summary>
        public DateTime InstallDate;
        public string DriverProvider;
        public string DriverVersion;
    }
}
