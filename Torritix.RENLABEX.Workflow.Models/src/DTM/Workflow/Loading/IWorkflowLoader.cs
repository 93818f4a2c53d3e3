namespace Torritix.DTM.Workflow.Loading;

/// <summary>
/// Loads a workflow JSON document into the typed <see cref="Workflow"/> (parsed, validated and normalized).
/// </summary>
public interface IWorkflowLoader
{
    Workflow Load(string json, DateTimeOffset timestamp);
}
