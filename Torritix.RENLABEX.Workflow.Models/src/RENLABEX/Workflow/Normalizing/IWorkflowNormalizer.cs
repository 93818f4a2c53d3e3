namespace Torritix.DTM.Workflow.Normalizing;

/// <summary>
/// Turns a parsed workflow into the typed <see cref="Workflow"/>, its datatype actions bound to their time range computers.
/// </summary>
internal interface IWorkflowNormalizer
{
    Workflow Normalize(Models.WorkflowRoot jsonRoot, DateTimeOffset timestamp);
}
