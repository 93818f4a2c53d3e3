/*
 * Defines how a client app's entries in the action list are added and removed. The overloads
 * narrow the scope in steps: by datatypes, by datatype and item pairs, by action and time only, or
 * by app only.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.DTM.Orchestration.Interfaces {
    public interface IActionListUpdater {
        Task AddAsync(ClientAppId appId, ActionType action, ActionTime time, IEnumerable<DatatypeId> datatypes, CancellationToken ct);
        Task AddAsync(ClientAppId appId, ActionType action, ActionTime time, IEnumerable<(DatatypeId DatatypeId, ItemId ItemId)> datatypes, CancellationToken ct);
        Task RemoveAsync(ClientAppId appId, ActionType action, ActionTime time, IEnumerable<DatatypeId> datatypes, CancellationToken ct);
        Task RemoveAsync(ClientAppId appId, ActionType action, ActionTime time, IEnumerable<(DatatypeId DatatypeId, ItemId ItemId)> datatypes, CancellationToken ct);
        Task RemoveAsync(ClientAppId appId, ActionType action, ActionTime time, CancellationToken ct);
        Task RemoveAsync(ClientAppId appId, CancellationToken ct);
    }
}
