using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public interface IActivePenRetriever
    {
        /// <summary>
        /// Gets the active pen information from the system.
        /// </summary>
        /// <remarks>
        /// This method retrieves active pens information from the system, including properties such as 
        /// Name, Device Instance ID, Hardware ID, Driver Provider, Driver Version, and Driver Date for each active pen device.
        /// </remarks>
        /// <returns>
        /// Returns a list of ActivePenInfoEx objects representing the active pens and their properties,
        /// or <c>null</c> if unable to retrieve active pen information.
        /// </returns>
        public List<ActivePenInfoEx> GetActivePenInfo();
    }
    /// <summary>
    /// To get the details of all the connected active pens.
    /// </summary>
    public class ActivePenRetriever : DebugExProperty, IActivePenRetriever
    {
        /// <summary>
        /// Kept separately from the base class, which also receives the same log.
        /// </summary>
        private readonly IDtpLog _log;
        /// <summary>
        /// The GUID of all Human Interface Device class devices.
        /// </summary>
        private const string HIDClassGuid = "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";
        public ActivePenRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }
        public List<ActivePenInfoEx> GetActivePenInfo()
        {
            List<DeviceInformation> devicesInfo = new();

            DeviceEnumeration.GetAllDevInfoForClassGuid(HIDClassGuid, devicesInfo);

            //Filter out devices by device name or description then return list of active pen devices found
            List<DeviceInformation>? activePens = GetActivePenDevices(devicesInfo);

            // Both an empty and a null list of matches end here with null, which callers read as
            // "no pens".
            if (activePens?.Count is null or 0)
            {
                return null;
            }

            var activePensInfoExList = new List<ActivePenInfoEx>(activePens.Count);
            foreach (var dev in activePens)
            {
                var instanceId = dev.DeviceId;
                // Only the first hardware ID is used; a device with an empty HardwareIds list
                // throws here.
                var hardwareId = dev.HardwareIds[0];

                // A PCI-style "VEN_" prefix is tried before the USB-style "VID_" one. For
                // "HID\VID_1234&PID_0001" the result is "1234"; if neither prefix is followed by
                // '&', VendorId is empty.
                string venId = Extract(hardwareId, "VEN_", '&') ?? Extract(hardwareId, "VID_", '&') ?? string.Empty;

                activePensInfoExList.Add(
                     new ActivePenInfoEx
                     {
                         ItemId = new ItemId($"Stylus_{instanceId}"),
                         CollectionTime = DateTimeOffset.UtcNow,
                         Data = new ActivePenInfo
                         {
                             DeviceInstanceId = instanceId,
                             Name = dev.Name,
                             Description = "Active Pen",
                             HardwareId = hardwareId,
                             Manufacturer = dev.Manufacturer,
                             DriverVersion = dev.DriverVersion,
                             DriverProvider = dev.DriverProvider,
                             InfFileName = dev.InfFile,
                             DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(dev.DriverDate, DateTimeKind.Utc)),
                             VendorId = venId,
                             Capability = { "Digitizer" }
                         }
                     } 
               );    
                    
            }
            return activePensInfoExList;
        }

        /// <summary>
        /// Extracts substring between specified search term and following delimiter.
        /// </summary>
        private static string? Extract(string source, string searchTerm, char delimiter)
        {
            // The search is culture-sensitive and case-sensitive, so "vid_" in lowercase is not
            // found.
            int index = source.IndexOf(searchTerm);
            if (index < 0)
            {
                return null;
            }

            index += searchTerm.Length;
            int end = source.IndexOf(delimiter, index);
            // A term with no following delimiter gives null, so a vendor ID at the very end of the
            // string is not extracted.
            return end < 0 ? null : source[index..end];
        }
        /// <summary>
        /// Any HID device whose name or description contains "pen" in any case is kept, so this is
        /// a substring match and not a device-type check.
        /// </summary>
        private static List<DeviceInformation> GetActivePenDevices(List<DeviceInformation> devicesInfo)
        {
            return devicesInfo.Where(o =>
                o.Name.Contains("pen", StringComparison.OrdinalIgnoreCase)
                || o.Description.Contains("pen", StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
