namespace Torritix.Client.Framework.Common.Extensions
{
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Raises each handler of the event on the thread pool, without waiting for any of them.
        /// </summary>
        public static void AsyncFireAndForget(this EventHandler handler, object sender, EventArgs e, CancellationToken cancellationToken = default)
        {
            foreach (EventHandler each in handler?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                _ = Task.Run(() => each(sender, e), cancellationToken);
            }
        }
    }
}
