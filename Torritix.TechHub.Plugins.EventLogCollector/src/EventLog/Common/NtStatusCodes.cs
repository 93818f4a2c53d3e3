/*
 * Declares an internal partial class with an empty public parameterless constructor.
 */
using System.Diagnostics;

namespace Torritix.TechHub.Plugins.EventLog.Common
{
    internal partial class NtStatusCodes
    {
        public NtStatusCodes()
        {
        }
    }
}
