namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The outcome of a registration, raised through the RegistrationResponse events.
    /// </summary>
    public interface IRegistrationResponse
    {
    }
}
