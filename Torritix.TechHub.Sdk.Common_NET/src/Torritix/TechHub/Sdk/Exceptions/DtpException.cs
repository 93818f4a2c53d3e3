using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Base of the DTP exceptions, so one DtpException handler catches every failure the platform
/// raises.
/// </summary>
[Serializable]
public class DtpException : Exception
{
    public DtpException()
    {
    }

    public DtpException(string message) : base(message)
    {
    }

    public DtpException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// inner must not be null; its message is reused.
    /// </summary>
    public DtpException(Exception inner) : base(inner.Message, inner)
    {
    }

#pragma warning disable SYSLIB0051
    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.", DiagnosticId = "SYSLIB0051", UrlFormat = "https://aka.ms/dotnet-warnings/{0}")]
    protected DtpException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051
}
