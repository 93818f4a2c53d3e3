/*
 * DtpException subtype with no extra fields; each constructor forwards its arguments to
 * DtpException.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Exceptions;

[System.Serializable]
public class InvalidRequestIdException : DtpException
{
    public InvalidRequestIdException()
    {
    }

    public InvalidRequestIdException(string message) : base(message)
    {
    }

    public InvalidRequestIdException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Reuses the wrapped exception's message, so inner must not be null.
    /// </summary>
    public InvalidRequestIdException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected InvalidRequestIdException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
