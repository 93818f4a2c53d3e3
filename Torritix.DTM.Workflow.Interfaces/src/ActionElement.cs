/*
 * Record of client app ids, a datatype and an item; the two-argument constructor fills in
 * ItemId.All.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Workflow;

public record ActionElement(IEnumerable<ClientAppId> ClientAppIds, DatatypeId DatatypeId, ItemId ItemId)
{
    public ActionElement(IEnumerable<ClientAppId> ClientAppIds, DatatypeId DatatypeId) : this(ClientAppIds, DatatypeId, ItemId.All) { }
}
