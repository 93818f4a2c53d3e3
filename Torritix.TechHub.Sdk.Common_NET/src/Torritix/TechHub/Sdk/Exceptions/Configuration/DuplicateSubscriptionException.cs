using System;

namespace Torritix.TechHub.Sdk.Exceptions.Configuration;

/// <summary>
/// Raised when a client subscribes a second time to the same datatype and item.
/// </summary>
[Serializable]
public class DuplicateSubscriptionException : DtpException
{
    public DuplicateSubscriptionException(string message) : base(message)
    {
    }
}
