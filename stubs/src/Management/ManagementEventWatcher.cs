// Stand-in for System.Management.ManagementEventWatcher, a subscription to WMI events of the Windows
// host, which this machine lacks (see WmiRepository.cs). The stand-in's file lists the events as the
// instances of their event class; Start raises, on another thread, each one that the watcher's query
// selects, once. Start fails as WMI does for a namespace or event class that the file lacks.
namespace System.Management
{
    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; }
    }

    public class ManagementEventWatcher : IDisposable
    {
        private CancellationTokenSource _running;

        public ManagementEventWatcher(WqlEventQuery query)
            : this(new ManagementScope(WmiRepository.DefaultNamespace), query)
        {
        }

        public ManagementEventWatcher(ManagementScope scope, WqlEventQuery query)
        {
            Scope = scope;
            Query = query;
        }

        private ManagementScope Scope { get; }

        private WqlEventQuery Query { get; }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            Scope.Connect();
            var events = WmiRepository.Select(Scope.Path.NamespacePath, WqlQuery.Parse(Query.QueryString), ManagementStatus.InvalidClass);
            Stop();
            var running = _running = new CancellationTokenSource();
            Task.Run(() =>
            {
                foreach (var newEvent in events)
                {
                    if (running.IsCancellationRequested)
                    {
                        return;
                    }

                    EventArrived?.Invoke(this, new EventArrivedEventArgs(newEvent));
                }
            });
        }

        public void Stop()
        {
            _running?.Cancel();
            _running = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
