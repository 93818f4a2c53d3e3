using System;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// A precheck found that a reboot is pending to finish an earlier update.
    /// </summary>
    public class RebootPendingException : Exception
    {
        public RebootPendingException(string message) : base(message)
        {
        }
    }
}
