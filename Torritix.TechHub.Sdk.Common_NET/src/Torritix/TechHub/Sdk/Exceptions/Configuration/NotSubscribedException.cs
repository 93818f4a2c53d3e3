using System;

namespace Torritix.TechHub.Sdk.Exceptions.Configuration;

/// <summary>
/// Raised when a subscription that does not exist is removed.
/// </summary>
[Serializable]
public class NotSubscribedException : DtpException
{
    public NotSubscribedException(string message) : base(message)
    {
    }
}
