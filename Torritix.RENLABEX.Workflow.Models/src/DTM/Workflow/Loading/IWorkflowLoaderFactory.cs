using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Workflow.Loading;

/// <summary>
/// Creates the <see cref="IWorkflowLoader"/> that the workflow manager loads its workflows with.
/// </summary>
public interface IWorkflowLoaderFactory
{
    IWorkflowLoader Create(IDtpLog log);
}
