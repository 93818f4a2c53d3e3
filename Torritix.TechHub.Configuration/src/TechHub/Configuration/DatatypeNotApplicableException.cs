/*
 * Configuration exception subtype with forwarding constructors only; a catch for
 * ConfigurationException or DtpException also catches it.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Configuration;

[System.Serializable]
public class DatatypeNotApplicableException : ConfigurationException
{
    public DatatypeNotApplicableException()
    {
    }

    public DatatypeNotApplicableException(string message) : base(message)
    {
    }

    public DatatypeNotApplicableException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Reuses inner.Message, so a null inner throws NullReferenceException.
    /// </summary>
    public DatatypeNotApplicableException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected DatatypeNotApplicableException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
