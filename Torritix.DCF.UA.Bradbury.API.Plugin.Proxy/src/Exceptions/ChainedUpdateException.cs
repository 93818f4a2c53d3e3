using System;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// A precheck found that the update service is applying a chained update.
    /// </summary>
    public class ChainedUpdateException : Exception
    {
        public ChainedUpdateException(string message) : base(message)
        {
        }
    }
}
