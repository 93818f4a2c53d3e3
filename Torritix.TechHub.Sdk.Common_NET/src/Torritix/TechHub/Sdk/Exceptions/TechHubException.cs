using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when a TechHub operation fails.
/// </summary>
[Serializable]
public class TechHubException : DtpException
{
    public TechHubException(string message) : base(message)
    {
    }
}
