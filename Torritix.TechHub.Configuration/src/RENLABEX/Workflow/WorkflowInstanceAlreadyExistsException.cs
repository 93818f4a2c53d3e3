/*
 * Workflow exception that can carry the identifier of an instance that already exists. Only the
 * WorkflowId constructor fills that identifier; the other constructors leave it at its default.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.RENLABEX.Workflow;

[Serializable]
public class WorkflowInstanceAlreadyExistsException : WorkflowException
{
    /// <summary>
    /// Read-only and assigned only in the WorkflowId constructor.
    /// </summary>
    public WorkflowId WorkflowInstanceId { get; }

    public WorkflowInstanceAlreadyExistsException()
    {
    }

    public WorkflowInstanceAlreadyExistsException(string message) : base(message)
    {
    }

    /// <summary>
    /// Chains to the message constructor first, building the text from the id's string form, then
    /// stores the id.
    /// </summary>
    public WorkflowInstanceAlreadyExistsException(WorkflowId workflowInstanceId)
        : this($"Workflow instance already exists. {workflowInstanceId}")
    {
        WorkflowInstanceId = workflowInstanceId;
    }

    public WorkflowInstanceAlreadyExistsException(string message, Exception inner) : base(message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected WorkflowInstanceAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info,
        context)
    {
    }
}
