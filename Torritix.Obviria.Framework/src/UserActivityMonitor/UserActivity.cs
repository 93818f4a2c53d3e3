using System.Diagnostics;
using Torritix.Obviria.Update;

namespace Torritix.Obviria.UserActivityMonitor
{
    /// <summary>
    /// Whether the user is busy with something that an update should not interrupt: a presentation
    /// or a call, told by a running process of that kind.
    /// </summary>
    public class UserActivity
    {
        private static readonly (string Process, UserActivityType Type)[] _Activities =
        {
            ("POWERPNT", UserActivityType.Presentation),
            ("Teams", UserActivityType.Call),
            ("Zoom", UserActivityType.Call),
        };

        public bool IsUserActivityInProgress(ref UserActivityType type)
        {
            foreach (var activity in _Activities)
            {
                var processes = Process.GetProcessesByName(activity.Process);
                foreach (var process in processes)
                {
                    process.Dispose();
                }

                if (processes.Length > 0)
                {
                    type = activity.Type;
                    return true;
                }
            }

            type = UserActivityType.None;
            return false;
        }
    }
}
