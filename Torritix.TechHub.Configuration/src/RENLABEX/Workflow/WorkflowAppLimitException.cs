/*
 * Workflow exception subtype with no state of its own; every constructor forwards to
 * WorkflowException, so a handler that catches WorkflowException or DtpException also catches this
 * one.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.RENLABEX.Workflow;

[Serializable]
public class WorkflowAppLimitException : WorkflowException
{
    public WorkflowAppLimitException()
    {
    }

    public WorkflowAppLimitException(string message) : base(message)
    {
    }

    public WorkflowAppLimitException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Reuses the inner exception's message as its own, so inner must not be null.
    /// </summary>
    public WorkflowAppLimitException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected WorkflowAppLimitException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
