namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A unique identifier that stays the same for the same hardware, across restarts and
    /// reinstalls.
    /// </summary>
    public interface IDurableUniqueIdentifier : IUniqueIdentifier
    {
    }
}
