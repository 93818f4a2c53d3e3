using Torritix.Client.Framework.Common;

namespace Torritix.UnifiedAgent.RemotePlugin.Common.Helpers
{
    /// <summary>
    /// The machine-wide manual-reset event of that name, by which an agent tells waiting processes that
    /// its pipe accepts connections.
    /// </summary>
    public static class NamedManualResetEventWaitHandle
    {
        public static EventWaitHandle GetNamedManualResetEventWaitHandle(string name, out bool createdNew, ILog log)
        {
            var handle = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\" + name, out createdNew);
            log?.Trace($"Named event {name} {(createdNew ? "created" : "opened")}");
            return handle;
        }
    }
}
