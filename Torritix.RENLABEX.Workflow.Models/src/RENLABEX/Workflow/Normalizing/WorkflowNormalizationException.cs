namespace Torritix.DTM.Workflow.Normalizing;

/// <summary>
/// The exception that is thrown when a parsed workflow cannot be normalized.
/// </summary>
[Serializable]
public class WorkflowNormalizationException : WorkflowConfigurationException
{
    public WorkflowNormalizationException(string message, Exception inner) : base(message, inner)
    {
    }
}
