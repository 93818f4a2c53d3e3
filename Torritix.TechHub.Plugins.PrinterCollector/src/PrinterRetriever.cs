/*
 * Gathers printer inventory on Windows by joining two WMI classes with SetupAPI device data.
 * GetAllPrinterData queries Win32_Printer and Win32_PrinterDriver and rebuilds the name-keyed
 * driver-version dictionary through GetAllPrinterDriverVersion. It then pairs each printer with
 * the first driver whose name matches and converts the pair with CreatePrinterDataEx. That
 * conversion reads the driver version and the virtual flag from the dictionary, so the rebuild
 * must run before any conversion; the dictionary is instance state shared by these methods and
 * refilled on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using static PInvoke.Setupapi;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;

namespace Torritix.TechHub.Plugins;

public interface IPrinterRetriever
{
    List<PrinterDataEx> GetAllPrinterData();
}

public class PrinterDataEx
{
    /// <summary>
    /// Built as "Printer_" followed by the printer's WMI DeviceID.
    /// </summary>
    public ItemId ItemId { get; set; }
    public DateTimeOffset CollectionTime { get; set; }
    public PrinterData Data { get; set; }
}

public class PrinterRetriever:DebugExProperty, IPrinterRetriever
{
    private readonly IDtpLog _log;

    private readonly Guid PrinterGUID = new("{4d36e979-e325-11ce-bfc1-08002be10318}");

    /// <summary>
    /// Maps SetupAPI device names to driver version and virtual flag; the default string comparer
    /// makes lookups case-sensitive, unlike the driver name match in GetAllPrinterData.
    /// </summary>
    private readonly Dictionary<string, PrinterProperties> _printerDriverVersionList = new();

    private readonly Guid PrintQueueGUID = new("{1ed2bbf9-11f0-4084-b21f-ad83a8e6dcdc}");

    public PrinterRetriever(IDtpLog log):base(log)
    {
        _log = log;
    }

    /// <summary>
    ///     Collect all printer info
    /// </summary>
    /// <returns>collected printer data</returns>
    public List<PrinterDataEx> GetAllPrinterData()
    {
        using DisposableEnumerable<ManagementObject> printerResults =
            new SmarterWmiHelper("Win32_Printer").Get();
        using DisposableEnumerable<ManagementObject> printerDriverResults =
            new SmarterWmiHelper("Win32_PrinterDriver").Get();
        // Both queries must return at least one object; an empty result from either is treated as
        // a failure and thrown rather than reported as no printers.
        if (printerResults == null || printerResults.Count() <= 0 ||
            printerDriverResults == null || printerDriverResults.Count() <= 0)
        {
            _log.Error(PrinterPlugin.ErrorMessage).Debug("Unknown error during WMI query");
            throw new NotSupportedException("Unknown error during WMI query");
        }

        // Cleared first so devices removed since the previous call do not keep stale entries.
        _printerDriverVersionList.Clear();
        GetAllPrinterDriverVersion();

        List<PrinterDataEx> list = new(printerResults.Count());
        foreach (ManagementObject result in printerResults)
        {
            string printerDriverName = result.GetValueOrDefault<string>("DriverName", null);
            // Printers without a driver name cannot be joined to a driver and are left out of the
            // result.
            if (string.IsNullOrEmpty(printerDriverName)) continue;
            foreach (ManagementObject item in printerDriverResults)
            {
                // Driver names in Win32_PrinterDriver carry extra comma-separated parts, and only
                // the first is compared, so "Generic Text,3,Windows x64" matches a printer whose
                // DriverName is "generic text".
                string printerDriverResultName = item.GetValueOrDefault<string>("Name", null).Split(",")[0];
                if (!string.IsNullOrEmpty(printerDriverResultName) &&
                    string.Equals(printerDriverName, printerDriverResultName, StringComparison.OrdinalIgnoreCase))
                {
                    PrinterDataEx? data = CreatePrinterDataEx(result, item);
                    if (data == null)
                    {
                        _log.Error(PrinterPlugin.ErrorMessage).Debug(
                            $"GetAllPrinterData: Fail to get this product {printerDriverName} info, skip to next.");
                        // A conversion failure skips this printer; the break ends the driver
                        // search either way, so each printer yields at most one entry.
                        break;
                    }

                    list.Add(data);
                    break;
                }
            }
            
        }

        return list;
    }

    /// <summary>
    ///     Convert printer's management object to PrinterDataEx
    /// </summary>
    /// <param name="printerObj">
    ///     printer printer object from "win32_printer".
    /// </param>
    /// <param name="driverObj">
    ///     driver printer object from "win32_printerdriver".
    /// </param>
    /// <returns>
    ///     Collected PrinterDataEx.
    /// </returns>
    private PrinterDataEx? CreatePrinterDataEx(ManagementObject printerObj, ManagementObject driverObj)
    {
        try
        {

            // Extract properties from WMI objects
            string deviceID = printerObj.GetValueOrDefault<string>("DeviceID", null);
            string printerName = printerObj.GetValueOrDefault<string>("Name", null);
            string printerDriverName = printerObj.GetValueOrDefault<string>("DriverName", null);
            PrinterDataEx result = new()
            {
                ItemId = new ItemId("Printer_" + deviceID),
                CollectionTime = DateTimeOffset.UtcNow,
                Data = new PrinterData
                {
                    Name = printerName,
                    DeviceInstanceId = deviceID,
                    Description = "Printer",
                    PrinterPath = printerObj.GetValueOrDefault<string>("Name", null),
                    PortName = printerObj.GetValueOrDefault<string>("PortName", null),
                    IsDefaultPrinter = printerObj.GetValueOrDefault("Default", false),
                    PrintProcessor = printerObj.GetValueOrDefault<string>("PrintProcessor", null),
                    Model = printerName,
                    Driver = driverObj.GetValueOrDefault<string>("DriverPath", null),
                    DriverName = printerDriverName
                }
            };
            result.Data.Capability.Add("Printer");
            PrinterProperties retrievedPrinter = new();

            // The dictionary is keyed by SetupAPI device name, so the driver name is tried first
            // and the DeviceID second. When neither matches, the record is still returned, without
            // DriverVersion or IsVirtual assigned.
            if (!_printerDriverVersionList.TryGetValue(printerDriverName, out retrievedPrinter ) &&
                !_printerDriverVersionList.TryGetValue(deviceID, out retrievedPrinter))
            {
                _log.Error(PrinterPlugin.ErrorMessage).Debug(
                    $"CreatePrinterDataEx: Fail to get the version for printer {deviceID} info, skip to next.");
                return result;
            }

            result.Data.DriverVersion = retrievedPrinter.Version;
            result.Data.IsVirtualPrinter = retrievedPrinter.IsVirtual;

            return result;
        }
        catch (Exception ex)
        {
            _log.Error(PrinterPlugin.ErrorMessage).Debug($"{nameof(CreatePrinterDataEx)}: " +
                                                         $"An exception occurred while creating {nameof(PrinterDataEx)} : {ex}");
            // Any exception while reading properties yields null, which GetAllPrinterData logs
            // before skipping the printer.
            return null;
        }
    }

    /// <summary>
    /// Collects the driver version of all printer and print queue devices
    /// </summary>
    private void GetAllPrinterDriverVersion()
    {
		Guid guid = Guid.Empty;
		int invalidHandle = -1;
		// An empty class GUID with DIGCF_ALLCLASSES enumerates devices of every setup class;
		// filtering to the two printer classes happens per device below.
		IntPtr info_set = SetupDiGetClassDevs(ref guid, null, IntPtr.Zero, SetupDiGetClassDevsFlags.DIGCF_ALLCLASSES);
		// Check if the information set handle is valid
		if ((info_set.ToInt64() != invalidHandle) || (info_set.ToInt32() != invalidHandle))
		{
			SpDevInfoData device_info_data = new SpDevInfoData();
            // SetupAPI requires the structure size to be set before enumeration calls.
            device_info_data.Size = (uint)Marshal.SizeOf(device_info_data);
			// Enumeration runs by index until SetupDiEnumDeviceInfo returns false, which ends the
			// list.
			for (int device_count = 0; SetupDiEnumDeviceInfo(info_set, (uint)device_count, ref device_info_data); device_count++)
            {
				//check guid type
				if (device_info_data.ClassGuid == PrinterGUID || device_info_data.ClassGuid == PrintQueueGUID)
				{
                    // Check if the device has already been added to the list
                    PrinterProperties retrievedProperty = new PrinterProperties()
                    {
                        Version = GetDeviceProperty<string>(info_set, device_info_data, DevPropKeyDeviceDriverVersion),
                        IsVirtual = device_info_data.ClassGuid != PrinterGUID,
                    };

                    // Entries are keyed by the device's name property, so devices sharing a name
                    // collapse into one entry.
                    string retrievedName = GetDeviceProperty<string>(info_set, device_info_data, DevPropKeyName);

                    // For a duplicate name, an existing virtual (print queue) entry is overwritten
                    // by the later device, while an existing physical printer entry is kept. A
                    // physical printer's version therefore wins whenever one exists.
                    if (_printerDriverVersionList.ContainsKey(retrievedName))
                    {
                        // if the retrieved device is physical. replace the old virtual one
                        if (_printerDriverVersionList[retrievedName].IsVirtual)
                        {
                            _printerDriverVersionList[retrievedName] = retrievedProperty;
                        }   
                    }
                    else
                    {
                        _printerDriverVersionList.Add(retrievedName, retrievedProperty);

                    }
                }   
			}
			// Releases the device information set once enumeration ends.
			SetupDiDestroyDeviceInfoList(info_set);
		}
        
    }

    /// <summary>
    /// Per-device driver version, and whether the device came from the print queue class rather
    /// than the printer class.
    /// </summary>
    private class PrinterProperties
    {
        public string? Version;
        public bool IsVirtual;
    }
}
