/*
 * Streams each distinct datatype identifier requested for collection by a workflow. It first
 * checks that the workflow exists, passes EnsureWorkflowIsComplete and has a row identifier,
 * throwing WorkflowException otherwise. Only then does it read the requests by that row
 * identifier.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.RENLABEX.Workflow.Common;
using Torritix.RENLABEX.Workflow.Interfaces;
using System.Runtime.CompilerServices;

namespace Torritix.RENLABEX.Workflow
{
  public partial class WorkflowManager : IAgentPlugin, IFrameworkPlugin, IWorkflowManager, IInitializationNotificationSupport, IDisposable
  {
    #region Methods

    #region Interface IWorkflowManager

    /// <summary>
    /// Obtains and returns a collection containing the collection datatypes requested for <paramref name="workflowId"/>
    /// </summary>
    /// <param name="workflowId">Identifies the workflow for which requested collection datatypes are to be returned.</param>
    /// <param name="cancellationToken">Observes a cancellation request.</param>
    /// <returns>The requested collection datatypes.</returns>
    private async IAsyncEnumerable<DatatypeId> GetCollectionDatatypesAsync(WorkflowId workflowId, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
      using var linkedTokenSource = _tokenSource.LinkToken(cancellationToken);

      // The linked token replaces the caller's token, so every later await and check observes the
      // linked one.
      cancellationToken = linkedTokenSource.Token;
      cancellationToken.ThrowIfCancellationRequested();

      var workflow = await _dataManager.GetWorkflowAsync(workflowId, cancellationToken).ConfigureAwait(false);
      if (workflow == null)
      {
        throw new WorkflowException($"Workflow {workflowId} does not exist");
      }

      // This runs before the row identifier check, so an incomplete workflow fails here first.
      EnsureWorkflowIsComplete(workflow);

      if (!workflow.RowId.HasValue)
      {
        throw new WorkflowException($"Workflow {workflowId} does not have a row identifier");
      }

      // Repeated identifiers are skipped and first-seen order is kept; for example, rows A, B, A
      // yield A, B. Only the first tuple element is used.
      var ids = new HashSet<DatatypeId>();
      await foreach (var item in _dataManager.GetRequestedCollectionDatatypesAsync(workflow.RowId.Value, cancellationToken).ConfigureAwait(false))
      {
        var id = item.Item1;
        if (!ids.Add(id))
        {
          continue;
        }

        yield return id;
      }
    }

    #endregion

    #endregion
  }
}
