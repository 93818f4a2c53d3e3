/*
 * Streams the datatype identifiers requested for analysis of one workflow, after checking that the
 * workflow exists and has a row identifier. The datatype query is keyed by that row identifier,
 * not by the workflow identifier, and duplicates are removed while streaming.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.DTM.Workflow;

public partial class WorkflowManager : IAgentPlugin, IWorkflowManager, IInitializationNotificationSupport
{
    /// <inheritdoc />
    public async IAsyncEnumerable<DatatypeId> GetRequestedAnalysisDatatypesAsync(WorkflowId workflowId, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // The token source is disposed when enumeration finishes or the caller abandons it.
        using var tokenSource = _tokenSource.LinkToken(cancellationToken);

        var token = tokenSource.Token;

        token.ThrowIfCancellationRequested();

        var record = await _dataManager.GetWorkflowAsync(workflowId, token).ConfigureAwait(false);

        if (record == null)
            throw new WorkflowException($"Workflow {workflowId} does not exist");

        EnsureWorkflowIsComplete(record);

        var rowId = record.RowId;

        if (rowId == null)
            throw new WorkflowException($"Workflow {workflowId} does not have a row identifier");

        var datatypes = new HashSet<DatatypeId>();

        // Only the first tuple element is used.
        await foreach (var (datatypeId, _, _) in _dataManager.GetRequestedAnalysisDatatypesAsync(rowId.Value, token).ConfigureAwait(false))
        {
            // Repeated identifiers are skipped and first-seen order is kept, so A, B, A yields A,
            // B.
            if (!datatypes.Add(datatypeId))
                continue;

            yield return datatypeId;
        }
    }
}
