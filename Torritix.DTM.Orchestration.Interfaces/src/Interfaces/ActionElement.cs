/*
 * Pairs client apps with the datatype and item an action covers. The two-argument constructor uses
 * ItemId.All as the item.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;

namespace Torritix.DTM.Orchestration.Interfaces {
    public record ActionElement(IEnumerable<ClientAppId> ClientAppIds, DatatypeId DatatypeId, ItemId ItemId) {
        public ActionElement(IEnumerable<ClientAppId> ClientAppIds, DatatypeId DatatypeId)
            : this(ClientAppIds, DatatypeId, ItemId.All) { }
    }
}
