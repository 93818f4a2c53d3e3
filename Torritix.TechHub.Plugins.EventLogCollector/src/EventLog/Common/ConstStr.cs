namespace Torritix.TechHub.Plugins.EventLog.Common
{
    /// <summary>
    /// Messages that the event log handlers share; the failure message is the one that the other handlers
    /// write out in full.
    /// </summary>
    internal static class ConstStr
    {
        public const string EventFailureMessage = "Failure during the collection of Events from Windows Event Log.";
    }
}
