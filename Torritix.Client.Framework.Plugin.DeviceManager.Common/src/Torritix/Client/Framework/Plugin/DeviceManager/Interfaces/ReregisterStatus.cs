namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    public enum ReregisterStatus
    {
        Success,
        NotNeeded,
        IgnoredRegistration,
        FailedReregistration,
        Error,
    }
}
