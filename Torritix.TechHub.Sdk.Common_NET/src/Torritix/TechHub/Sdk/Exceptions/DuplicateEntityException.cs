using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Sdk.Exceptions;

/// <summary>
/// Raised when an entity that must be unique is added a second time.
/// </summary>
[Serializable]
public class DuplicateEntityException : DtpException
{
    public DuplicateEntityException()
    {
    }

    public DuplicateEntityException(string message) : base(message)
    {
    }

    public DuplicateEntityException(string message, Exception inner) : base(message, inner)
    {
    }

#pragma warning disable SYSLIB0051
    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.", DiagnosticId = "SYSLIB0051", UrlFormat = "https://aka.ms/dotnet-warnings/{0}")]
    protected DuplicateEntityException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051
}
