namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// Gives the process's one service state monitor.
    /// </summary>
    public static class StateMonitorFactory
    {
        private static readonly ServiceStateMonitor _Instance = new ServiceStateMonitor();

        public static ServiceStateMonitor GetInstance() => _Instance;

        /// <summary>
        /// The monitor that a client of the update service watches; the service runs in this process, so it is the service's own.
        /// </summary>
        public static ServiceStateMonitor CreateClientInstance() => _Instance;
    }
}
