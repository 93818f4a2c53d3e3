/*
 * Base contract for every commodity, giving its interface and item identifiers, plus an async
 * check of whether a named property or event is supported.
 */
using System.Threading.Tasks;

using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Commodity
{
    public interface ICommodity
    {
        CommodityInterfaceId InterfaceId { get; }
        ItemId ItemId { get; }
    }

    public interface ICommodityMemberSupport
    {
        Task<bool> IsPropertySupportedAsync(string name);

        Task<bool> IsEventSupportedAsync(string @event);
    }
}
