namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// Direction of the audio endpoints to enumerate (Core Audio EDataFlow).
    /// </summary>
    internal enum EDataFlow
    {
        Render = 0,
        Capture = 1,
        All = 2,
    }
}
