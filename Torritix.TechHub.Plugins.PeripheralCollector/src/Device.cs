namespace Torritix.TechHub.Plugins;

/// <summary>
/// One device of the SetupAPI device list that <see cref="DeviceManagement"/> returns, with the properties that
/// could be read from it, each under the name of its device property key (e.g. "DevicePropKeyDeviceInstanceId").
/// </summary>
public class Device
{
    public Dictionary<string, object> AvailableProperties { get; } = new Dictionary<string, object>();
}
