// Stands in for the Windows desktop's WeakEventManager<TEventSource, TEventArgs> (WindowsBase), which this
// machine lacks: a handler attached through it to a source's event by the event's name is held weakly, so the
// source does not keep the handler's object alive; once that object is collected, the handler is dropped.
// RemoveHandler detaches a handler attached this way to the same source and event.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System.Windows
{
    public class WeakEventManager<TEventSource, TEventArgs> where TEventArgs : EventArgs
    {
        private static readonly ConditionalWeakTable<object, List<(string EventName, WeakReference Target, MethodInfo Method, EventHandler<TEventArgs> Forward)>> _attached = new();

        public static void AddHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            ArgumentNullException.ThrowIfNull(handler);
            var eventInfo = (source?.GetType() ?? typeof(TEventSource)).GetEvent(eventName) ?? throw new ArgumentException($"No event {eventName}", nameof(eventName));
            var target = handler.Target == null ? null : new WeakReference(handler.Target);
            var method = handler.Method;
            EventHandler<TEventArgs> forward = null;
            forward = (sender, e) =>
            {
                if (target == null)
                {
                    method.Invoke(null, new object[] { sender, e });
                }
                else if (target.Target is { } alive)
                {
                    method.Invoke(alive, new object[] { sender, e });
                }
                else
                {
                    eventInfo.RemoveEventHandler(source, forward);
                }
            };
            eventInfo.AddEventHandler(source, forward);
            if (source != null)
            {
                var list = _attached.GetOrCreateValue(source);
                lock (list)
                {
                    list.Add((eventName, target, method, forward));
                }
            }
        }

        public static void RemoveHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            ArgumentNullException.ThrowIfNull(handler);
            if (source == null || !_attached.TryGetValue(source, out var list))
            {
                return;
            }
            lock (list)
            {
                var index = list.FindIndex(a => a.EventName == eventName && a.Method == handler.Method && ReferenceEquals(a.Target?.Target, handler.Target));
                if (index >= 0)
                {
                    source.GetType().GetEvent(eventName)?.RemoveEventHandler(source, list[index].Forward);
                    list.RemoveAt(index);
                }
            }
        }
    }
}
