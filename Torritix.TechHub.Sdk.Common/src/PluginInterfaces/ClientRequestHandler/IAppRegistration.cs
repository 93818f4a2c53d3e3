using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler
{
    /// <summary>
    ///     Registration/Deregistration state
    /// </summary>
    public enum RegistrationState
    {
        /// <summary>
        ///     Currently unknown state of registration/deregistration. This only exists for API consumer ease and shall not
        ///     be used in actual API responses.
        /// </summary>
        Unknown = 0,
        /// <summary>
        ///     Request to store ClientApp registration was *NOT* invoked.
        /// </summary>
        NotRegistered,
        /// <summary>
        ///     Request to store ClientApp registration has been successfully submitted.
        /// </summary>
        Registered,
        /// <summary>
        ///     The ClientApp is known but not registered, or its registration has been removed.
        /// </summary>
        UnRegister,
    }

    /// <summary>
    ///     An OPTIONAL REST interface that client apps can use to register/deregister with the core, thereby allowing
    ///     the core to be more strategic in handling subscriptions based on the client app state, e.g. put subscriptions
    ///     from inactive, idle or unregistered clients on "hold" so that data pipes can be turned off while still
    ///     maintaining client app subscriptions (for a fixed period of time).
    /// </summary>
    public interface IAppRegistration
    {
        /// <summary>
        ///     This call is expected to be raised by a ClientApp on each normal restart to reestablish the registration.
        /// </summary>
        /// <param name="clientAppId"></param>
        /// <param name="ct"></param>
        Task<bool> RegisterAsync(ClientAppId clientAppId, CancellationToken ct);

        /// <summary>
        ///     This call is optional and only expected to be raised by a ClientApp on graceful shutdowns.
        ///     Note that if an app does not raise this call, then the core will still be able to detect client death and perform
        ///     its internal processing.
        /// </summary>
        /// <param name="clientAppId"></param>
        /// <param name="ct"></param>
        Task<bool> UnregisterAsync(ClientAppId clientAppId, CancellationToken ct);
        
        /// <summary>
        /// Request application name. Only works if the app has registered previously.
        /// Clients who have not registered must send their clientAppId as the name.
        /// </summary>
        /// <param name="clientAppId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        ValueTask<string> GetAppNameAsync(ClientAppId clientAppId, CancellationToken ct);
    }
}
