/*
 * DtpException subtype with no parameterless constructor, so callers must always supply a message
 * or an inner exception.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Exceptions;

[System.Serializable]
public class InvalidSecureFileMetadataException : DtpException
{
    public InvalidSecureFileMetadataException(string message) : base(message)
    {
    }

    public InvalidSecureFileMetadataException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Copies inner.Message, so a null inner throws NullReferenceException.
    /// </summary>
    public InvalidSecureFileMetadataException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected InvalidSecureFileMetadataException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
