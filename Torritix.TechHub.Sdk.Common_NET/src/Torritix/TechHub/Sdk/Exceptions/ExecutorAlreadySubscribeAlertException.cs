using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when an executor is asked to subscribe to alerts it is already subscribed to.
/// </summary>
[Serializable]
public class ExecutorAlreadySubscribeAlertException : DtpException
{
    public ExecutorAlreadySubscribeAlertException(string message) : base(message)
    {
    }
}
