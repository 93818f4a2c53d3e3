using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A registration that ended in an exception, and whether the caller may retry.
    /// </summary>
    public class ExceptionRegistrationResponse : IRegistrationResponse
    {
        public ExceptionRegistrationResponse(string server, AggregateException exception, bool retry)
        {
            Server = server;
            Exception = exception;
            Retry = retry;
        }

        public string Server { get; }

        public AggregateException Exception { get; }

        public bool Retry { get; }
    }
}
