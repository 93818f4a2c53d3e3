using Google.Protobuf.WellKnownTypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Retrieves the audio inputs and outputs (speakers, headphones, microphones): the devices of the AudioEndpoint
/// setup class, read through SetupAPI as the camera retriever reads its classes.
/// </summary>
public class AudioInputOutputRetriever
{
    /// <summary>The AudioEndpoint setup class.</summary>
    private static readonly Guid AudioEndpointGuid = new("{c166523c-fe0c-4a94-a586-f1a80cfbbf3e}");

    private readonly IDtpLog _log;

    public AudioInputOutputRetriever(IDtpLog log)
    {
        _log = log;
    }

    public List<AudioInputOutputDataEx> GetAllAudioInputOutputData()
    {
        List<DeviceEnumeration.DeviceInformation> devices = [];
        DeviceEnumeration.GetAllDevInfoForClassGuid(AudioEndpointGuid.ToString(), devices);
        _log.Trace($"Audio endpoints: {devices.Count} device(s)");

        var collectionTime = DateTimeOffset.UtcNow;
        return devices.Select(device => new AudioInputOutputDataEx
        {
            ItemId = new ItemId($"AudioInputOutput_{device.DeviceId}"),
            CollectionTime = collectionTime,
            Data = new AudioInputOutputInfo
            {
                Manufacturer = device.Manufacturer,
                Name = device.FriendlyName ?? device.Name,
                DeviceInstanceId = device.DeviceId,
                ClassGuid = device.ClassGuid,
                Description = device.Description,
                HardwareId = device.HardwareIds?.FirstOrDefault(),
                DriverName = device.Service,
                DriverVersion = device.DriverVersion,
                InfName = device.InfFile,
                DriverProvider = device.DriverProvider,
                DriverDate = device.DriverDate == default ? null : Timestamp.FromDateTime(DateTime.SpecifyKind(device.DriverDate, DateTimeKind.Utc)),
            }
        }).ToList();
    }
}
