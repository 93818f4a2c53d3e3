using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when an executor is used while its service is unavailable or the client is not registered with it.
/// </summary>
[Serializable]
public class ExecutorNotInitializedException : DtpException
{
    public ExecutorNotInitializedException(string message) : base(message)
    {
    }
}
