using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// The UserProcessProxy communicates with the UserProcess on the client side.
/// Plugins can use the UserProcessProxy to perform actions in the users session.
/// </summary>
public interface IUserProcessProxy : ICollector, IFrameworkPlugin
{
    /// <summary>
    /// Returns if the proxy is functional and can communicate with the client process.
    /// </summary>
    bool IsFunctional { get; }

    /// <summary>
    /// Overload of ICollector.CollectData that also names the user identity the collection runs
    /// under in the user's session.
    /// </summary>
    List<ICollectionDatatypeItem> CollectData(DatatypeId datatypeId, ItemId itemId, UserSessionAttribute.UserIdentity execIdentity,
        CancellationToken ct);

    /// <summary>
    /// Event both sides can subscribe to receive messages
    /// </summary>
    event EventHandler<UserProcessMessage> UserProcessMessageEvent;
}
