/*
 * Exception derived directly from DtpException with no state of its own; its constructors only
 * forward message and inner exception.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Exceptions;

[System.Serializable]
public class InsufficientAnalyticsDependenciesException : DtpException
{
    public InsufficientAnalyticsDependenciesException()
    {
    }

    public InsufficientAnalyticsDependenciesException(string message) : base(message)
    {
    }

    public InsufficientAnalyticsDependenciesException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Takes the message from inner.Message, so a null inner throws NullReferenceException before
    /// the base constructor runs.
    /// </summary>
    public InsufficientAnalyticsDependenciesException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected InsufficientAnalyticsDependenciesException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
