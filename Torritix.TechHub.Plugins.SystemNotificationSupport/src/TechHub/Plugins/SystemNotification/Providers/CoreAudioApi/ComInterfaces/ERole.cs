namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// Role of a default audio endpoint (Core Audio ERole).
    /// </summary>
    internal enum ERole
    {
        Console = 0,
        Multimedia = 1,
        Communications = 2,
    }
}
