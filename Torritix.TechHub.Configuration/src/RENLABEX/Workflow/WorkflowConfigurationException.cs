/*
 * Workflow exception subtype for configuration-related failures that adds no fields; every
 * constructor forwards to WorkflowException, so catching WorkflowException or DtpException also
 * catches it.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.RENLABEX.Workflow;

[Serializable]
public class WorkflowConfigurationException : WorkflowException
{
    public WorkflowConfigurationException()
    {
    }

    public WorkflowConfigurationException(string message) : base(message)
    {
    }

    public WorkflowConfigurationException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Copies the message from the wrapped exception, so inner must be non-null or construction
    /// itself throws.
    /// </summary>
    public WorkflowConfigurationException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected WorkflowConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
