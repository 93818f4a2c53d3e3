using Torritix.TechHub.Sdk.Common.Identifiers;
using System;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Tracks all workflows sent to the platform. This decouples the platform internals
    /// from the interfaces passed between the platform and client applications/plugins. It also makes it
    /// possible to add new fields without changing all the existing applications/plugins.
    /// </summary>
    /// <param name="ClientWorkflowId">WorkflowId for the Workflow (from the app)</param>
    /// <param name="Version">An optional version for the Json format.</param>
    /// <param name="ClientAppName">Client app name, if known.</param>
    /// <param name="ClientAppVersion">Client app version, if known.</param>
    public record WorkflowRecord(
        WorkflowId WorkflowId = null,
        ClientAppId? ClientAppId = null,
        string? Json = null,
        WorkflowStatus? Status = null,
        DateTimeOffset? CreationTime = null,
        DateTimeOffset? CompletionTime = null,
        long? RowId = null,
        WorkflowId? ClientWorkflowId = null,
        string? Version = null,
        string? ClientAppName = null,
        string? ClientAppVersion = null)
    {
        /// <summary>
        /// The workflow loaded from <see cref="Json"/>, when the workflow manager has loaded it.
        /// </summary>
        public Workflow? Workflow { get; init; }
    }
}
