/*
 * Configuration exception subtype that adds no fields; every constructor forwards to
 * ConfigurationException.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class InvalidIntervalException : ConfigurationException
{
    public InvalidIntervalException()
    {
    }

    public InvalidIntervalException(string message) : base(message)
    {
    }

    public InvalidIntervalException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Copies inner.Message, so passing null for inner throws NullReferenceException.
    /// </summary>
    public InvalidIntervalException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected InvalidIntervalException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
