/*
 * Finds touchscreens among the devices enumerated for one device class and turns each into a
 * record. A device counts as a touchscreen when its name or description contains "touch screen" or
 * "touchscreen" in any letter case. The vendor id is parsed from the device's first hardware id.
 * Each record's identifier is "TouchScreen_" followed by the device instance id.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using System.Linq;

namespace Torritix.GalveVex.Plugins
{
    public class TouchScreenRetriever : DebugExProperty, ITouchScreenRetriever
    {
        private readonly IDtpLog _log;
        private const string HIDClassGuid = "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}";

        public TouchScreenRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }

        public List<TouchScreenInfoEx> GetAllTouchScreenData()
        {
            var devicesInfo = new List<DeviceInformation>();
            // Fills the list passed in rather than returning one, using the class GUID constant
            // above.
            DeviceEnumeration.GetAllDevInfoForClassGuid(HIDClassGuid, devicesInfo);
            List<DeviceInformation> touchScreenDevices = GetTouchScreenDevices(devicesInfo);
            // Returns null, not an empty list, when no touchscreen is found; the collector treats
            // null as nothing collected.
            if ((touchScreenDevices?.Count ?? 0) == 0)
            {
                return null;
            }

            var touchScreenInfos = new List<TouchScreenInfoEx>(touchScreenDevices.Count);
            foreach (DeviceInformation devInfo in touchScreenDevices)
            {
                //1. generate full id
                string instanceId = devInfo.DeviceId;

                //2. get vendor Id
                string hardwareIds = devInfo.HardwareIds[0];
                // Tries VEN_ first and then VID_. For example, "HID\VID_1234&PID_5678" has no
                // VEN_, so the VID_ search yields "1234". When neither tag is followed by '&', the
                // vendor id is empty.
                string vendorId = Extract(hardwareIds, "VEN_", delimiter: '&')
                    ?? Extract(hardwareIds, "VID_", delimiter: '&')
                    ?? string.Empty;
                
                //3. create touch screen info.
                touchScreenInfos.Add(new TouchScreenInfoEx
                {
                    ItemId = new ItemId($"TouchScreen_{instanceId}"),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = new TechHub.Datatypes.TouchScreenInfo
                    {
                        DeviceInstanceId = instanceId,
                        Name = devInfo.Name,
                        Description = "Touchscreen",
                        HardwareId = hardwareIds,
                        Manufacturer = devInfo.Manufacturer,
                        DriverVersion = devInfo.DriverVersion,
                        DriverProvider = devInfo.DriverProvider,
                        InfName = devInfo.InfFile,
                        DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(devInfo.DriverDate, DateTimeKind.Utc)),
                        VendorId = vendorId,
                        Capability = { "TouchScreen" }
                    }
                });
            }
            return touchScreenInfos;
        }

        /// <summary>
        /// Returns the text between the search term and the next delimiter after it, or null when
        /// the term is missing or no delimiter follows it.
        /// </summary>
        private static string Extract(string source, string searchTerm, char delimiter)
        {
            int idx = source.IndexOf(searchTerm);
            if (idx >= 0)
            {
                idx += searchTerm.Length;
                int endIndex = source.IndexOf(delimiter, idx);
                // endIndex equals idx when the delimiter directly follows the term. That returns
                // an empty string, which stops the ?? fallback in the caller.
                if (endIndex >= idx)
                {
                    return source[idx..endIndex];
                }
            }
            return null;
        }

        private static List<DeviceInformation> GetTouchScreenDevices(List<DeviceInformation> devicesInfo)
        {
            // Matches both spellings without regard to case; a device that meets several
            // conditions still appears once.
            return devicesInfo.Where(o => o.Name.Contains("touch screen", StringComparison.OrdinalIgnoreCase)
                                          || o.Description.Contains("touch screen", StringComparison.OrdinalIgnoreCase)
                                          || o.Name.Contains("touchscreen", StringComparison.OrdinalIgnoreCase)
                                          || o.Description.Contains("touchscreen", StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
