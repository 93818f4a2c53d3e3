/*
 * Configuration exception subtype that adds no fields; constructors only forward to
 * ConfigurationException, so catching that type also catches this one.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class DisallowedIntervalException : ConfigurationException
{
    public DisallowedIntervalException()
    {
    }

    public DisallowedIntervalException(string message) : base(message)
    {
    }

    public DisallowedIntervalException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Copies the wrapped exception's message, so inner must be non-null.
    /// </summary>
    public DisallowedIntervalException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected DisallowedIntervalException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
