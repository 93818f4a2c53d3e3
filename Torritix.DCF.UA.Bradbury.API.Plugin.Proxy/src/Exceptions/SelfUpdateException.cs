using System;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// A precheck found that the update service is updating itself.
    /// </summary>
    public class SelfUpdateException : Exception
    {
        public SelfUpdateException(string message) : base(message)
        {
        }
    }
}
