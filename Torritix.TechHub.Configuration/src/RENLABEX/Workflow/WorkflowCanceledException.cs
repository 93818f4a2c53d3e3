/*
 * Workflow exception subtype that adds no fields; its constructors only forward message and inner
 * exception to WorkflowException, so a catch for WorkflowException or DtpException also catches
 * it.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.RENLABEX.Workflow;

[Serializable]
public class WorkflowCanceledException : WorkflowException
{
    public WorkflowCanceledException()
    {
    }

    public WorkflowCanceledException(string message) : base(message)
    {
    }

    public WorkflowCanceledException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Takes its message from inner.Message, so passing a null inner throws NullReferenceException.
    /// </summary>
    public WorkflowCanceledException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected WorkflowCanceledException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
