namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// Gives the process's one service state monitor.
    /// </summary>
    public static class StateMonitorFactory
    {
        private static readonly ServiceStateMonitor _Instance = new ServiceStateMonitor();

        public static ServiceStateMonitor GetInstance() => _Instance;
    }
}
