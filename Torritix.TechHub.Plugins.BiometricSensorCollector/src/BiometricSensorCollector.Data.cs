/*
 * Gathers descriptive records for the devices in one device setup class and adds fingerprint and
 * face details to them. GetAllBiometricSensorData enumerates the devices for the class GUID and
 * asks WinBio once for its fingerprint units. It then passes each device to
 * CreateBiometricSensorDataEx, which copies the device properties into a BiometricSensorInfo and
 * looks up the driver name through WMI. It matches the device to a fingerprint unit by instance id
 * and marks face capability from the hardware id. A device whose build throws is logged and left
 * out of the result.
 */
namespace Torritix.TechHub.Plugins;

using global::PInvoke;
using static global::PInvoke.WinBio;
using Datatypes;
using Google.Protobuf.WellKnownTypes;
using Sdk.Common.Identifiers;
using Sdk.Common.Utilities.Helpers;
using Sdk.Common.Utilities.Logging;
using WmiQueryHelper = Sdk.Common.Utilities.Helpers.WmiQueryHelper;

/// <summary>
/// Pairs the collected sensor data with the item id and UTC time that the collector needs to build
/// its output items.
/// </summary>
public class BiometricSensorDataEx
{
    public ItemId ItemId { get; set; }

    public DateTimeOffset CollectionTime { get; set; }

    public BiometricSensorInfo Data { get; set; }
}

public interface IBiometricSensorRetriever
{
    List<BiometricSensorDataEx> GetAllBiometricSensorData();
}

public class BiometricSensorRetriever : DebugExProperty, IBiometricSensorRetriever
{
    private readonly IDtpLog _log;
    private const string BiometricSensorGuid = "{53d29ef7-377c-4d14-864b-eb3a85769359}";
    /// <summary>
    /// Sub types missing from this map are reported as SensorTypeUnknown by the lookup in
    /// CreateBiometricSensorDataEx.
    /// </summary>
    private readonly IReadOnlyDictionary<WinBioSensorSubType, BiometricSensorSubType> _biometricSensorTypes = new Dictionary<WinBioSensorSubType, BiometricSensorSubType>()
    {
        { WinBioSensorSubType.Unknown, BiometricSensorSubType.SensorTypeUnknown },
        { WinBioSensorSubType.FpSwipe, BiometricSensorSubType.FingerprintSensorTypeSwipe },
        { WinBioSensorSubType.FpTouch, BiometricSensorSubType.FingerprintSensorTypeTouch },
    };

    /// <summary>
    /// The same log is handed to the base class and kept here for error reporting.
    /// </summary>
    public BiometricSensorRetriever(IDtpLog log)
        : base(log) => _log = log;

    /// <summary>
    /// Returns null rather than an empty list when no device is enumerated. Devices that fail are
    /// dropped, so the result can be shorter than the device count and can even be empty.
    /// </summary>
    public List<BiometricSensorDataEx> GetAllBiometricSensorData()
    {
        var biometricInfosList = new List<DeviceEnumeration.DeviceInformation>();
        DeviceEnumeration.GetAllDevInfoForClassGuid(BiometricSensorGuid, biometricInfosList);
        if (biometricInfosList == null || biometricInfosList.Count == 0)
        {
            return null;
        }

        // Queried once and shared by every device, so a device's unit is found by matching
        // instance ids rather than by a per-device query.
        var fingerprintUnits = WinBio.EnumBiometricUnits(WinBioBiometricType.Fingerprint);

        var biometricSensorInfos = new List<BiometricSensorDataEx>(biometricInfosList.Count);

        foreach (var biometricInfo in biometricInfosList)
        {
            var biometricSensorInfo = this.CreateBiometricSensorDataEx(biometricInfo, fingerprintUnits);

            if (biometricSensorInfo == null)
            {
                _log.Error(BiometricSensorCollector.ErrorMessage)
                    .Debug($"{nameof(this.GetAllBiometricSensorData)}: Fail to get this {biometricInfo.DeviceId} info, skip to next.");

                continue;
            }

            biometricSensorInfos.Add(biometricSensorInfo);
        }

        return biometricSensorInfos;
    }

    /// <summary>
    /// Returns null on any exception, for example First() on an empty HardwareIds. The caller
    /// treats null as a device to skip.
    /// </summary>
    private BiometricSensorDataEx CreateBiometricSensorDataEx(DeviceEnumeration.DeviceInformation biometricInfo, WinBioUnitSchema[] fingerprintUnits)
    {
        try
        {
            // WMI is only queried when the device names a service; otherwise DriverName stays
            // null.
            var driverName = string.IsNullOrEmpty(biometricInfo.Service) ? null :
                WmiQueryHelper.QuerySystemDriverProperty(biometricInfo.Service);

            // The item id is "Biometric_" followed by the device instance id, and the collector
            // matches requests against this exact value. DriverDate is forced to UTC kind because
            // Timestamp.FromDateTime rejects non-UTC values.
            var biometricSensorInfoEx = new BiometricSensorDataEx
            {
                ItemId = new ItemId("Biometric_" + biometricInfo.DeviceId),

                CollectionTime = DateTimeOffset.UtcNow,

                Data = new BiometricSensorInfo
                {
                    Name = biometricInfo.Name,
                    Manufacturer = biometricInfo.Manufacturer,
                    ClassGuid = biometricInfo.ClassGuid,
                    HardwareId = biometricInfo.HardwareIds.First(),
                    DeviceInstanceId = biometricInfo.DeviceId,
                    PNPClass = biometricInfo.PnPClass,
                    IsPresent = biometricInfo.IsPresent,
                    Service = biometricInfo.Service,
                    DriverVersion = biometricInfo.DriverVersion,
                    InfName = biometricInfo.InfFile,
                    DriverProvider = biometricInfo.DriverProvider,
                    DriverDate = Timestamp.FromDateTime(DateTime.SpecifyKind(biometricInfo.DriverDate, DateTimeKind.Utc)),
                    DeviceBusID = biometricInfo.PDO,
                    DriverName = driverName,
                },
            };

            // The PnP class is always the first capability, before any fingerprint or face
            // entries.
            biometricSensorInfoEx.Data.Capability.Add(biometricInfo.PnPClass);

            if (fingerprintUnits != null)
            {
                foreach (var biometricUnit in fingerprintUnits)
                {
                    // Matching ignores case. If several units match, the last one sets the unit id
                    // and type, and "FingerprintReader" is added once per match.
                    if (string.Equals(biometricUnit.DeviceInstanceId, biometricInfo.DeviceId, StringComparison.OrdinalIgnoreCase))
                    {
                        biometricSensorInfoEx.Data.WinBioUnitID = biometricUnit.UnitId;
                        biometricSensorInfoEx.Data.BiometricSensorType = this._biometricSensorTypes.TryGetValue(biometricUnit.SensorSubType, out var subType) ? subType : BiometricSensorSubType.SensorTypeUnknown;
                        biometricSensorInfoEx.Data.Capability.Add("FingerprintReader");
                        biometricSensorInfoEx.Data.Description = "Fingerprint";
                    }
                }
            }

            // Runs after the fingerprint step. A device matching both keeps both capabilities, but
            // its Description ends up as the face text.
            if (!string.IsNullOrEmpty(biometricSensorInfoEx.Data.HardwareId) && biometricSensorInfoEx.Data.HardwareId.ToLower().Contains("face"))
            {
                biometricSensorInfoEx.Data.Capability.Add("Face recognition");
                biometricSensorInfoEx.Data.Description = "Hello Face ";
            }

            return biometricSensorInfoEx;
        }
        catch (Exception ex)
        {
            _log.Error(BiometricSensorCollector.ErrorMessage)
                .Debug($"{nameof(BiometricSensorDataEx)}: An exception occurred : {ex}");

            return null;
        }
    }
}
