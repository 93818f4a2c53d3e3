/*
 * Base for the configuration exception subtypes, derived from DtpException, so one catch of
 * ConfigurationException handles all of them; it adds no state and only forwards constructor
 * arguments.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class ConfigurationException : DtpException
{
    public ConfigurationException()
    {
    }

    public ConfigurationException(string message) : base(message)
    {
    }

    public ConfigurationException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Copies inner.Message, so a null inner throws NullReferenceException.
    /// </summary>
    public ConfigurationException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected ConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
