/*
 * Common base for the workflow exception subtypes, derived from DtpException; it adds no state and
 * passes message, inner exception and serialization data straight to DtpException.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.RENLABEX.Workflow;

[Serializable]
public class WorkflowException : DtpException
{
    public WorkflowException()
    {
    }

    public WorkflowException(string message) : base(message)
    {
    }

    public WorkflowException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Uses inner.Message as this exception's message, so a null inner throws
    /// NullReferenceException.
    /// </summary>
    public WorkflowException(Exception inner) : base(inner.Message, inner)
    {
    }

    /// <summary>
    /// Deserialization constructor that subtypes chain to through their own protected constructors.
    /// </summary>
    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected WorkflowException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
