/*
 * Configuration exception subtype with forwarding constructors only, caught by handlers for
 * ConfigurationException or DtpException.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class DisallowedDurationException : ConfigurationException
{
    public DisallowedDurationException()
    {
    }

    public DisallowedDurationException(string message) : base(message)
    {
    }

    public DisallowedDurationException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Takes its message from inner.Message, so a null inner fails before the base constructor
    /// runs.
    /// </summary>
    public DisallowedDurationException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected DisallowedDurationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
