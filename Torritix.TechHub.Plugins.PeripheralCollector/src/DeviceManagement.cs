using System.Runtime.InteropServices;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static PInvoke.Setupapi;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Lists the devices present on the machine through SetupAPI (setupapi.dll, which only Windows has), with the
/// device properties that the peripheral retriever reads to tell internal, external and virtual devices apart.
/// </summary>
public static class DeviceManagement
{
    /// <summary>DEVPKEY_Device_InLocalMachineContainer: true for a device built into the machine.</summary>
    private static readonly DevicePropertyKey DevPropKeyDeviceInLocalMachineContainer = new()
    {
        FmtId = new Guid(0x8c7ed206, 0x3f8a, 0x4827, 0xb3, 0xab, 0xae, 0x9e, 0x1f, 0xae, 0xfc, 0x6c),
        PId = 4
    };

    /// <summary>DEVPKEY_Device_ConfigurationId: the driver configuration the device was installed with.</summary>
    private static readonly DevicePropertyKey DevPropKeyDeviceConfigurationId = new() { FmtId = DeviceEnumeration.OtherPropertyGroup, PId = 7 };

    /// <summary>
    /// Returns the present devices of every setup class, or of the given class only, under the given enumerator
    /// (an empty one names all enumerators).
    /// </summary>
    public static IEnumerable<Device> GetDevices(string enumerator, Guid? classGuid)
    {
        var guid = classGuid ?? Guid.Empty;
        var flags = classGuid == null ? SetupDiGetClassDevsFlags.AllClasses | SetupDiGetClassDevsFlags.Present : SetupDiGetClassDevsFlags.Present;
        var devices = new List<Device>();

        nint devInfo = SetupDiGetClassDevs(ref guid, string.IsNullOrEmpty(enumerator) ? null : enumerator, IntPtr.Zero, (uint)flags);
        try
        {
            var deviceInfoData = new SpDevInfoData { Size = (uint)Marshal.SizeOf<SpDevInfoData>() };
            for (uint i = 0; SetupDiEnumDeviceInfo(devInfo, i, ref deviceInfoData); i++)
            {
                var device = new Device();
                AddIfRead(device, "DevicePropKeyDeviceInstanceId", DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceInstanceId));
                AddIfRead(device, "DevicePropKeyName", DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DeviceEnumeration.DevPropKeyName));
                AddIfRead(device, "DevicePropKeyDeviceConfigurationId", DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceConfigurationId));
                // Read for every device: a device that does not have it is not in the machine's container.
                device.AvailableProperties["DevicePropKeyDeviceInLocalMachineContainer"] =
                    DeviceEnumeration.GetDeviceProperty<bool>(devInfo, deviceInfoData, DevPropKeyDeviceInLocalMachineContainer);
                devices.Add(device);
            }
        }
        finally
        {
            SetupDiDestroyDeviceInfoList(devInfo);
        }

        return devices;
    }

    private static void AddIfRead(Device device, string name, string? value)
    {
        if (value != null)
        {
            device.AvailableProperties[name] = value;
        }
    }
}
