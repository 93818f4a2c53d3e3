/*
 * Configuration exception subtype with forwarding constructors only; a ConfigurationException or
 * DtpException handler also catches it.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class InvalidDurationException : ConfigurationException
{
    public InvalidDurationException()
    {
    }

    public InvalidDurationException(string message) : base(message)
    {
    }

    public InvalidDurationException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Message comes from inner, so inner must not be null.
    /// </summary>
    public InvalidDurationException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected InvalidDurationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
