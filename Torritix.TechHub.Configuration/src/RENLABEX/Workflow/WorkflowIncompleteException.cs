/*
 * Workflow exception subtype with forwarding constructors only, caught by any handler for
 * WorkflowException or DtpException.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.RENLABEX.Workflow;

[Serializable]
public class WorkflowIncompleteException : WorkflowException
{
    public WorkflowIncompleteException()
    {
    }

    public WorkflowIncompleteException(string message) : base(message)
    {
    }

    public WorkflowIncompleteException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// The message comes from inner.Message, so a null inner fails with NullReferenceException
    /// before the base runs.
    /// </summary>
    public WorkflowIncompleteException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected WorkflowIncompleteException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
