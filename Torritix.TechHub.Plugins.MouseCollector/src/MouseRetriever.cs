using Torritix.TechHub.Datatypes;

using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Retrieves information and status about the mouse on a system.
/// </summary>
public class MouseRetriever : IMouseRetriever
{
    private readonly IDtpLog _log;

    private const string MouseGUID = "{4d36e96f-e325-11ce-bfc1-08002be10318}"; // GUID_DEVCLASS_MOUSE

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="log">DtpLog</param>
    public MouseRetriever(IDtpLog log)
    {
        _log = log;
    }
    
    /// <summary>
    /// Get all MouseData found on the system.
    /// </summary>
    /// <returns>A list of MouseDataEx found on the computer; null if no mouse device is found.</returns>
    public List<MouseDataEx> GetAllMouseData()
    {
        List<DeviceInformation> mouseDevices = [];
        DeviceEnumeration.GetAllDevInfoForClassGuid(MouseGUID, mouseDevices);

        // An empty class yields null, not an empty list, and callers check for that.
        if (mouseDevices == null || mouseDevices.Count == 0)
        {
            return null;
        }

        // create a new item for each mouse data
        List<MouseDataEx> allMouseData = new List<MouseDataEx>(mouseDevices.Count);
        foreach(DeviceInformation mouseInfo in mouseDevices)
        {
            // Create the MouseDataEx for each mouse info.
            MouseDataEx mouseData = CreateMouseDataEx(mouseInfo);
            
            // If it failed to get product info. Skip to the next.
            if (mouseData is null) 
            { 
                // A device that cannot be read is left out, so the list may hold fewer entries
                // than devices found, and can even be empty.
                _log.Error(MouseCollector.ErrorMessage)
                    .Debug($"{nameof(GetAllMouseData)}: Fail to get this product {mouseInfo.DeviceId} info, skip to next.");
                continue;
            }

            allMouseData.Add(mouseData);
        }

        return allMouseData;
    }
    
    /// <summary>
    /// Check mouse status and generate MouseDataEx from the DeviceInformation.
    /// </summary>
    /// <param name="mouseInfo"> Device information of mouse</param>
    /// <returns>The MouseDataEx collect on the system.</returns>
    private MouseDataEx CreateMouseDataEx(DeviceInformation mouseInfo)
    {
        try
        {
            // Get driver name for a mouse product on the system.
            string driverName = string.IsNullOrEmpty(mouseInfo.Service) ? null : WmiQueryHelper.QuerySystemDriverProperty(mouseInfo.Service);

            MouseDataEx mouseData = new MouseDataEx
            {
                ItemId = new ItemId($"Mouse_{mouseInfo.DeviceId}"),
                CollectionTime = DateTimeOffset.UtcNow,
            };

            // Fill in the data field
            MouseData dataField = new MouseData
            {
                Name = mouseInfo.Name,
                IsPresent = mouseInfo.IsPresent,
                DeviceID = mouseInfo.DeviceId,
                Description = "Mouse",
                Enumerator = mouseInfo.Enumerator,
                Manufacturer = mouseInfo.Manufacturer,
                PDO = mouseInfo.PDO,
                Service = mouseInfo.Service,
                PnPClass = mouseInfo.PnPClass,
                DriverName = driverName,
                DriverVersion = mouseInfo.DriverVersion,
                DriverDateTimeStamp = Timestamp.FromDateTime(DateTime.SpecifyKind(mouseInfo.DriverDate, DateTimeKind.Utc)),
                DriverProvider = mouseInfo.DriverProvider
            };

            // Set capabilities
            dataField.Capability.Add("Mouse");

            // Hardware Ids
            dataField.HardwareIds.Add(mouseInfo.HardwareIds);

            mouseData.Data = dataField;

            return mouseData;
        }
        catch (Exception e)
        {
            _log.Error(MouseCollector.ErrorMessage)
                .Debug($"{nameof(CreateMouseDataEx)}: An exception occurred while creating {nameof(MouseDataEx)} : {e}");

            return null;
        }        
    }
}
