namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// What the update service is doing.
    /// </summary>
    public enum ServiceState
    {
        Idle,
        Scanning,
        Applying,
        Downloading,
        RebootPending,
        SelfUpdate,
        ChainedUpdate,
        OOBE,
        Starting,
        Stopping,
        Stopped,
        ShuttingDown,
    }
}
