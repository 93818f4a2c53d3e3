using Torritix.DTM.Workflow.Helpers;
using Torritix.DTM.Workflow.Normalizing;
using Torritix.DTM.Workflow.Parsing;
using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.DTM.Workflow.Validation;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Workflow.Loading;

/// <summary>
/// Builds a loader from the workflow parser, the section validator and the normalizer with its time range computers.
/// </summary>
public sealed class WorkflowLoaderFactory : IWorkflowLoaderFactory
{
    public static WorkflowLoaderFactory Instance { get; } = new();

    public IWorkflowLoader Create(IDtpLog log)
    {
        var vault = new DatatypeMetadataVaultWrapper();
        return new WorkflowLoader(new WorkflowParser(log),
            new WorkflowNormalizer(log, new TimeZoneProvider(), vault, new WorkflowSectionValidator(vault),
                TimeRangeComputers.GetInstrumentationActionsTimeRangeComputers(log),
                TimeRangeComputers.GetAnalyticsActionsTimeRangeComputers(log)));
    }

    private sealed class WorkflowLoader(IWorkflowParser parser, IWorkflowNormalizer normalizer) : IWorkflowLoader
    {
        public Workflow Load(string json, DateTimeOffset timestamp) => normalizer.Normalize(parser.Parse(json), timestamp);
    }
}
