using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Common.Utilities;

/// <summary>
/// Type containing <typeparamref name="TDatatypeItem" /> parsed from DTM log, paired with the corresponding <see cref="ClientAppId" />'s.
/// </summary>
/// <typeparam name="TDatatypeItem">The DTM item.</typeparam>
/// <param name="Item">DTM item.</param>
/// <param name="ClientAppIds">The corresponding client AppIds that are associated with the DTM item. In most cases, only a single id is expected, but in certain cases there can be more.</param>
public record ItemAndAppIds<TDatatypeItem>(TDatatypeItem Item, IEnumerable<ClientAppId> ClientAppIds)
	where TDatatypeItem : IDatatypeItem
{
	/// <summary>
	/// The client AppIds that requested the item: the same as <see cref="ClientAppIds"/>.
	/// </summary>
	public IEnumerable<ClientAppId> RequestingAppIds => ClientAppIds;
}
