namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Whom an agent runs for: the device (elevated, as a service) or the user who started it.
    /// </summary>
    public enum RunningMode
    {
        Device,
        User,
    }
}
