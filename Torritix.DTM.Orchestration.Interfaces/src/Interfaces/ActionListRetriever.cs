/*
 * Defines the lookup that returns, for an action type and time, the elements to act on plus an
 * optional priority.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.DTM.Orchestration.Interfaces {
    public enum ActionPriority {
        Normal = 1,
        High = 2,
        Realtime = 3,
    }

    public interface IActionListRetriever {
        Task<(IEnumerable<ActionElement>, ActionPriority?)> RetrieveAsync(ActionType action, ActionTime time, CancellationToken ct);
    }
}
