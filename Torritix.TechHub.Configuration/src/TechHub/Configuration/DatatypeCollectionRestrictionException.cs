/*
 * Configuration exception subtype that adds no fields; its constructors forward to
 * ConfigurationException, so it is caught by handlers for ConfigurationException or DtpException.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class DatatypeCollectionRestrictionException : ConfigurationException
{
    public DatatypeCollectionRestrictionException()
    {
    }

    public DatatypeCollectionRestrictionException(string message) : base(message)
    {
    }

    public DatatypeCollectionRestrictionException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Message is taken from the wrapped exception, so inner must be non-null.
    /// </summary>
    public DatatypeCollectionRestrictionException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected DatatypeCollectionRestrictionException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
