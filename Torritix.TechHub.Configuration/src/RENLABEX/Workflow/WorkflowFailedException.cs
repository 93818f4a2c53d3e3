/*
 * Workflow exception subtype with no members beyond forwarding constructors; catching
 * WorkflowException or DtpException also catches it.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.RENLABEX.Workflow;

[Serializable]
public class WorkflowFailedException : WorkflowException
{
    public WorkflowFailedException()
    {
    }

    public WorkflowFailedException(string message) : base(message)
    {
    }

    public WorkflowFailedException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Copies the wrapped exception's message, so inner must not be null.
    /// </summary>
    public WorkflowFailedException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected WorkflowFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
