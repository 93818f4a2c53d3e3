// Stand-in for Microsoft.Win32.SystemEvents, the session, power and time notifications that the
// Windows host sends to a process. None reaches a process here, so handlers are added and removed and
// never raised. Only the events that the project uses are here.
namespace Microsoft.Win32
{
    public enum PowerModes
    {
        Resume = 1,
        StatusChange = 2,
        Suspend = 3,
    }

    public class PowerModeChangedEventArgs : EventArgs
    {
        internal PowerModeChangedEventArgs(PowerModes mode)
        {
            Mode = mode;
        }

        public PowerModes Mode { get; }
    }

    public delegate void PowerModeChangedEventHandler(object sender, PowerModeChangedEventArgs e);

    public static class SystemEvents
    {
        private static readonly object Sync = new();
        private static EventHandler _timeChanged;
        private static PowerModeChangedEventHandler _powerModeChanged;

        public static event EventHandler TimeChanged
        {
            add { lock (Sync) _timeChanged += value; }
            remove { lock (Sync) _timeChanged -= value; }
        }

        public static event PowerModeChangedEventHandler PowerModeChanged
        {
            add { lock (Sync) _powerModeChanged += value; }
            remove { lock (Sync) _powerModeChanged -= value; }
        }
    }
}
