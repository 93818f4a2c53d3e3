using System;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when data read through IPF is missing or does not add up.
/// </summary>
[Serializable]
public class AllevexException : DtpException
{
    public AllevexException(string message) : base(message)
    {
    }
}
