using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when an application id is not allowed to make the request.
/// </summary>
[Serializable]
public class UnsupportedAppException : DtpException
{
    public UnsupportedAppException(string message) : base(message)
    {
    }
}
