namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// Names one server and tenant pair that a device manager keeps a registration for; equal
    /// contexts name the same pair.
    /// </summary>
    public interface IDeviceManagerContext
    {
    }
}
