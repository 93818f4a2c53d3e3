/*
 * Exception subtype of DuplicateEntityException rather than ConfigurationException, so only
 * handlers for DuplicateEntityException or its bases catch it; it adds no state and forwards each
 * constructor.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class DuplicateRequestException : DuplicateEntityException
{
    public DuplicateRequestException()
    {
    }

    public DuplicateRequestException(string message) : base(message)
    {
    }

    public DuplicateRequestException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Uses inner.Message as its own message, so a null inner throws NullReferenceException.
    /// </summary>
    public DuplicateRequestException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected DuplicateRequestException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
