namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    /// <summary>
    /// Decides how listener workers share work when several are started; the choice affects whether
    /// a new worker starts, waits or skips.
    /// </summary>
    enum OperationMode
    {
        // There is no worker running, no other agents run in standalone mode will wait
        Standalone = 0,

        // There is one worker running, other workers run in worker mode won't start
        Worker = 1,

        // There is one agent running but the other agents might started and waited
        Exclusive = 2,

        // Alias of the Standalone
        Default = Standalone
    }
}
