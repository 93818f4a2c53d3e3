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

        /// <summary>
        /// Raises each handler of the event on the thread pool, without waiting for any of them; a handler
        /// that throws is logged.
        /// </summary>
        public static void AsyncFireAndForget(this EventHandler handler, object sender, EventArgs e, CancellationToken cancellationToken, ILog log)
        {
            foreach (EventHandler each in handler?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                _ = Task.Run(() =>
                {
                    try
                    {
                        each(sender, e);
                    }
                    catch (Exception exception)
                    {
                        log?.Error(exception, $"A handler of the event of {sender?.GetType().Name} failed");
                    }
                }, cancellationToken);
            }
        }

        /// <summary>
        /// Raises each handler of the event on the thread pool, without waiting for any of them.
        /// </summary>
        public static void AsyncFireAndForget<T>(this EventHandler<T> handler, object sender, T e, CancellationToken cancellationToken = default)
        {
            foreach (EventHandler<T> each in handler?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                _ = Task.Run(() => each(sender, e), cancellationToken);
            }
        }

        /// <summary>
        /// Raises each handler of the event on the thread pool, without waiting for any of them; a handler
        /// that throws is logged.
        /// </summary>
        public static void AsyncFireAndForget<T>(this EventHandler<T> handler, object sender, T e, CancellationToken cancellationToken, ILog log)
        {
            foreach (EventHandler<T> each in handler?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                _ = Task.Run(() =>
                {
                    try
                    {
                        each(sender, e);
                    }
                    catch (Exception exception)
                    {
                        log?.Error(exception, $"A handler of the event of {sender?.GetType().Name} failed");
                    }
                }, cancellationToken);
            }
        }
    }
}
