/*
 * Configuration exception subtype with no state of its own; every constructor forwards to
 * ConfigurationException and so on to DtpException.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class DisabledDatatypeException : ConfigurationException
{
    public DisabledDatatypeException()
    {
    }

    public DisabledDatatypeException(string message) : base(message)
    {
    }

    public DisabledDatatypeException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// The message is copied from inner, so inner must not be null.
    /// </summary>
    public DisabledDatatypeException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected DisabledDatatypeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
