/*
 * Builds keyboard records from device enumeration. GetAllKeyboardData lists every device under the
 * class GUID in KeyboardGUID and converts each one through CreateKeyboardDataEx, which calls
 * IsIntegratedKeyboard to classify it. Devices whose conversion throws are logged and left out, so
 * one faulty device does not drop the others. An empty enumeration yields null rather than an
 * empty list.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;

namespace Torritix.TechHub.Plugins;

public interface IKeyboardRetriever
{
    List<KeyboardDataEx>? GetAllKeyboardData();
}

public class KeyboardRetriever : IKeyboardRetriever
{
    private readonly IDtpLog _log;
    private const string KeyboardGUID = "{4d36e96b-e325-11ce-bfc1-08002be10318}";

    public KeyboardRetriever(IDtpLog log)
    {
        _log = log;
    }

    public List<KeyboardDataEx>? GetAllKeyboardData()
    {
        List<DeviceInformation> keyboardDataList = new List<DeviceInformation>();

        DeviceEnumeration.GetAllDevInfoForClassGuid(KeyboardGUID, keyboardDataList);

        // No devices gives null, which the collector turns into an empty result.
        if (keyboardDataList == null || keyboardDataList.Count == 0)
        {
            return null;
        }

        List<KeyboardDataEx> keyboardInfoList = new List<KeyboardDataEx>(keyboardDataList.Count);
        foreach (DeviceInformation devInfo in keyboardDataList)
        {
            KeyboardDataEx? keyboardInfoEx = CreateKeyboardDataEx(devInfo);
            // Null here means CreateKeyboardDataEx caught an exception for this device.
            if (keyboardInfoEx == null)
            {
                _log.Error(KeyboardCollector.ErrorMessage)
                     .Debug(nameof(GetAllKeyboardData) + ": Fail to get this product " + devInfo.DeviceId + " info, skip to next.");
                continue;
            }

            keyboardInfoList.Add(keyboardInfoEx);
        }

        return keyboardInfoList;
    }

    private KeyboardDataEx? CreateKeyboardDataEx(DeviceInformation keyboardInfo)
    {
        try
        {
            // The driver property query runs only when a service name exists, so a null or empty
            // Service leaves DriverName null.
            string? serviceName = string.IsNullOrEmpty(keyboardInfo.Service) ? null : WmiQueryHelper.QuerySystemDriverProperty(keyboardInfo.Service);
            bool isIntegratedKeyboard = IsIntegratedKeyboard(keyboardInfo);

            // The item id is Keyboard_ followed by the device id, so a device id of ABC gives
            // Keyboard_ABC, which is what the collector filters on. The driver date is relabelled
            // as UTC without shifting its value, because Timestamp.FromDateTime rejects a DateTime
            // whose Kind is not UTC.
            KeyboardDataEx keyboardData = new KeyboardDataEx
            {
                ItemId = new ItemId($"Keyboard_{keyboardInfo.DeviceId}"),
                CollectionTime = DateTimeOffset.UtcNow,
                Data = new KeyboardData
                {
                    Name = keyboardInfo.Name,
                    IsPresent = keyboardInfo.IsPresent,
                    DeviceID = keyboardInfo.DeviceId,
                    Description = isIntegratedKeyboard ? "IntegratedKeyboard" : "ExternalKeyboard",
                    Enumerator = keyboardInfo.Enumerator,
                    Manufacturer = keyboardInfo.Manufacturer,
                    PDO = keyboardInfo.PDO,
                    Service = keyboardInfo.Service,
                    PnPClass = keyboardInfo.PnPClass,
                    DriverName = serviceName,
                    DriverVersion = keyboardInfo.DriverVersion,
                    DriverDateTimeStamp = Timestamp.FromDateTime(DateTime.SpecifyKind(keyboardInfo.DriverDate, DateTimeKind.Utc)),
                    DriverProvider = keyboardInfo.DriverProvider,
                    Capability = { "Keyboard" },
                    HardwareIds = { keyboardInfo.HardwareIds },
                    IsIntegrated = isIntegratedKeyboard
                },
            };

            return keyboardData;
        }
        catch (Exception e)
        {
            // Any exception while reading device properties is logged and turned into null, so the
            // caller skips this device.
            _log.Error(KeyboardCollector.ErrorMessage)
                 .Debug($"{nameof(CreateKeyboardDataEx)}: An exception occurred while creating {nameof(KeyboardDataEx)} : {e}");
            return null;
        }
    }

    // Native device keyboards have their location set to:
    // Container ID = 00000000-0000-0000-FFFF-FFFFFFFFFFFF and the device bus number = 0
    internal bool IsIntegratedKeyboard(DeviceInformation info)
    {
        try
        {
            Guid integrated = new Guid("00000000-0000-0000-FFFF-FFFFFFFFFFFF");

            _log.Trace($"{nameof(IsIntegratedKeyboard)}: ContainerIdGuid is {info.ContainerIdGuid} and DeviceBusNumber is {info.DeviceBusNumber}");

            // Both checks must pass, so a device with the integrated container id on bus 1, or on
            // bus 0 under another container, counts as external.
            return (integrated == info.ContainerIdGuid) && info.DeviceBusNumber == 0;
        }
        catch (Exception e)
        {
            // This is only a warning because the device is still collected, just classified as
            // external.
            _log.Warning(KeyboardCollector.ErrorMessage)
                 .Debug($"{nameof(IsIntegratedKeyboard)}: An exception occurred while checking if the keyboard is integrated, treat as external keyboard: {e}");

            return false;
        }
    }
}
