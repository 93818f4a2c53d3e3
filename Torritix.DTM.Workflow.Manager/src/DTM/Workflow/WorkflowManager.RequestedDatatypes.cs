using System.Runtime.CompilerServices;

namespace Torritix.DTM.Workflow;

public partial class WorkflowManager
{
    /// <summary>
    /// Streams, each once, the ids of the datatypes of one kind that the workflow stored rows for.
    /// </summary>
    private async IAsyncEnumerable<DatatypeId> GetRequestedDatatypeIdsAsync(WorkflowId workflowId,
        Func<long, CancellationToken, IAsyncEnumerable<(DatatypeId DatatypeId, long? Row, Exception Exception)>> getRequestedDatatypesFunc,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        var workflow = await _dataManager.GetWorkflowAsync(workflowId, cancellationToken).ConfigureAwait(false)
                       ?? throw new WorkflowException($"Workflow {workflowId} does not exist");
        var seen = new HashSet<DatatypeId>();
        await foreach (var (datatypeId, _, _) in getRequestedDatatypesFunc(workflow.RowId.Value, cancellationToken).ConfigureAwait(false))
        {
            if (seen.Add(datatypeId))
            {
                yield return datatypeId;
            }
        }
    }
}
