/*
 * Serves client app requests (app name lookup, registration, datatype streaming and secure file
 * access) by forwarding them to a data manager plugin and a secure file store plugin, both
 * resolved through a plugin dependency helper. Every request method except the
 * initialization-state query first links the caller's token with the handler-wide token. It then
 * waits until the initialization support reports that both plugins resolve to non-null. The
 * helper's providers-changed callback re-evaluates those two conditions and signals initialization
 * once both hold. Registration and unregistration check the app against the data manager's
 * known-application list and run their save or remove step one at a time under a single-slot
 * semaphore.
 */
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.Configuration;
using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

/// <summary>
/// Abstract base class for client request handlers.
/// </summary>
/// <typeparam name="TDataManager"></typeparam>
/// <remarks>
/// Even though we're implementing the <see cref="SecureFileStorePlugin"/> GUID, this is not a secure file store plugin.
/// We're referencing it here to get the plugin DLL language to auto-generate the proper contract to call the secure file store.
/// </remarks>
[DependencyKnownTypes(typeof(ISecureFileStorePlugin))]
public abstract class BaseClientRequestHandler<TDataManager> :
    IAppRegistration,
    IStreamingSupport,
    IDataStreaming,
    IInitializationNotificationSupport,
    ISecureFileStoreClient
    where TDataManager : class, IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport
{
    /// <summary>
    /// Identifier of the secure file store plugin (Torritix.TechHub.SecureFileStore).
    /// </summary>
    public const string SecureFileStorePluginId = $"{{c073f24f-5935-4be4-a5ad-ae7233b8e554}}";

    protected readonly IDtpLog _log;
    protected readonly DebugEx DebugEx;
    private readonly InitializationNotificationSupport _notificationSupport;
    private readonly PluginDependencyHelper _pluginHelper;

    /// <summary>
    /// Resolved through the helper on every access, so it can be null until the provider is
    /// available; the initialization condition for "DataManager" tests exactly this.
    /// </summary>
    protected TDataManager DataManager => _pluginHelper.GetPlugin<TDataManager>();
    private ISecureFileStorePlugin SecureFileStorePlugin => _pluginHelper.GetPlugin<ISecureFileStorePlugin>();

    /// <summary>
    /// Field initializers run before the constructor body, so the agent is already set when
    /// CreatePluginHelper passes it to the helper.
    /// </summary>
    protected readonly IAgent _agent = AgentInstance.Current;
    /// <summary>
    /// Initial and maximum count of 1 means only one register or unregister step runs at a time.
    /// </summary>
    private readonly SemaphoreSlim _registerUnregisterSem = new(1, 1);
    private readonly ObserverToObserver<DatatypeStreamingArg> _localObservers;

    /// <summary>
    /// Cancelling this source cancels every in-flight operation that obtained its token through
    /// LinkToken.
    /// </summary>
    protected CancellationTokenSource _tokenSource = new();

    /// <summary>
    /// Constructor which sets up the base tooling and infrastructure for the handler.
    /// </summary>
    /// <param name="logId"></param>
    protected BaseClientRequestHandler(string logId)
    {
        _log = DtpLog.Create(logId);
        DebugEx = new DebugEx(_log);
        // The helper is built before the initialization support because that support's conditions
        // resolve both plugins through it.
        _pluginHelper = CreatePluginHelper();
        _notificationSupport = CreateInitializationNotificationSupport();
        _localObservers = new ObserverToObserver<DatatypeStreamingArg>(_log);

        PluginDependencyHelper CreatePluginHelper()
        {
            return new PluginDependencyHelper(_agent,
                                              _log,
                                              [typeof(TDataManager), typeof(ISecureFileStorePlugin)],
                                              _ => // When ProvidersChanged
                                              {
                                                  // Runs whenever the helper reports changed providers
                                                  // and signals only when both plugin conditions
                                                  // evaluate true.
                                                  if (_notificationSupport.InitializationConditionsMet())
                                                  {
                                                      _notificationSupport.SignalInitialization();
                                                  }
                                              });
        }

        InitializationNotificationSupport CreateInitializationNotificationSupport()
        {
            // Each condition is a named check that a plugin resolves to non-null; initialization
            // is reported only when all of them pass.
            var x = new InitializationNotificationSupport(this,
                                                          _log,
                                                          [
                                                              new InitializationNotificationCondition("DataManager",
                                                                  () => DataManager != null),
                                                              new InitializationNotificationCondition("SecureFileStorePlugin",
                                                                  () => SecureFileStorePlugin != null)
                                                          ]);

            // Re-raises the inner support's state changes on this handler's public event, passing
            // the original sender through.
            x.InitializationStateNotification += (s, e) =>
            {
                _log.Debug($"Broadcast initialization: {e.CurrentState}");
                InitializationStateNotification.SafeInvoke(s, e);
            };

            return x;
        }
    }

    /// <summary>
    /// The linked source cancels when either the handler-wide token or the caller's token cancels;
    /// callers wrap it in using so it is disposed.
    /// </summary>
    protected CancellationTokenSource LinkToken(CancellationToken ct) // Must dispose of returned token when done
    {
        return CancellationTokenSource.CreateLinkedTokenSource(_tokenSource.Token, ct);
    }

    private async Task WaitForStartAsync(CancellationToken ct)
    {
        // Every request path awaits this before touching either plugin, so calls made before both
        // plugins are available wait instead of reaching a null plugin.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
    }

    #region IAppRegistration

    /// <summary>
    /// Raised only after the data manager confirms the save or removal, while the
    /// register/unregister semaphore is still held.
    /// </summary>
    protected event EventHandler<AppRegistrationStateEventArgs>? AppRegistered;
    protected event EventHandler<AppRegistrationStateEventArgs>? AppUnregistered;

    /// <summary>
    /// Implementation of IAppRegistration.GetAppNameAsync.
    /// Returns the known Client App Name for the provided clientAppId.
    /// </summary>
    /// <param name="clientAppId"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public async ValueTask<string> GetAppNameAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        using var linkedTokenSource = LinkToken(ct);
        await WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        // Only waits for start; no registration check is made before the name lookup.
        return await DataManager.GetClientApplicationNameAsync(clientAppId, linkedTokenSource.Token).ConfigureAwait(false);
    }

    /// <summary>
    /// Implementation of IAppRegistration.RegisterAsync.
    /// Registers the provided clientAppId.
    /// </summary>
    /// <param name="clientAppId"></param>
    /// <param name="ct"></param>
    /// <returns>true: If the app was registered (or was already registered).</returns>
    /// <returns>false: If the app failed to be registered.</returns>
    public async Task<bool> RegisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        using var linkedTokenSource = LinkToken(ct);

        try
        {
            await WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
            // The known-application list is fetched before the semaphore is taken, so only the
            // lookup and save are serialized.
            var ids = await DataManager.GetKnownApplicationsAsync(linkedTokenSource.Token).ConfigureAwait(false);
            _log.Trace($"Known applications: {JsonConvert.SerializeObject(ids, Formatting.Indented)}");

            using (await _registerUnregisterSem.DisposableWaitAsync(linkedTokenSource.Token).ConfigureAwait(false))
            {
                // With no match, FirstOrDefault yields the default pair, whose members are both
                // null; e.g. known apps [(A, "Alpha")] and clientAppId B gives (null, null) and
                // the next check throws.
                var (id, name) = ids.FirstOrDefault(x => x.Item1 == clientAppId);

                if (id == null && name == null)
                {
                    // Thrown inside the try, so it is logged by the catch below and then rethrown
                    // to the caller.
                    throw new DtpException($"Could not register unknown client app {clientAppId}");
                }

                // When the save returns false, control leaves the using block, releasing the
                // semaphore, and the method returns false.
                if (await DataManager.SaveClientRegistrationAsync(clientAppId, linkedTokenSource.Token).ConfigureAwait(false))
                {
                    // Handlers are awaited while the semaphore is held, so they complete before
                    // another register or unregister can proceed.
                    if (AppRegistered != null)
                    {
                        await AppRegistered.SafeInvokeAsync(this, new AppRegistrationStateEventArgs(id, name)).ConfigureAwait(false);
                    }

                    _log.Info($"Registered client app {clientAppId}");
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            const string msg = "Failed to register client";
            // The message is logged at error level and the exception detail at debug level; the
            // bare throw keeps the original stack trace.
            _log.Error(msg).Debug(ex, msg);
            throw;
        }
        return false;
    }

    /// <summary>
    /// Implementation of IAppRegistration.UnregisterAsync.
    /// Unregisters the provided clientAppId.
    /// </summary>
    /// <param name="clientAppId"></param>
    /// <param name="ct"></param>
    /// <returns>true: If the app was unregistered.</returns>
    /// <returns>false: If the app failed to be unregistered.</returns>
    public async Task<bool> UnregisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        using var linkedTokenSource = LinkToken(ct);

        try
        {
            await WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);

            // The null check runs only after the start wait, so a null id still waits for
            // initialization before being rejected.
            if (clientAppId == null)
            {
                throw new ArgumentException("Invalid Client AppId", nameof(clientAppId));
            }

            var ids = await DataManager.GetKnownApplicationsAsync(linkedTokenSource.Token).ConfigureAwait(false);

            using (await _registerUnregisterSem.DisposableWaitAsync(linkedTokenSource.Token).ConfigureAwait(false))
            {
                var (id, name) = ids.FirstOrDefault(x => x.Item1 == clientAppId);

                if (id == null && name == null)
                {
                    throw new DtpException($"Could not register unknown client app {clientAppId}");
                }

                // As in RegisterAsync, a false result falls through to return false after the
                // semaphore is released.
                if (await DataManager.RemoveClientRegistrationAsync(clientAppId, linkedTokenSource.Token).ConfigureAwait(false))
                {
                    if (AppUnregistered != null)
                    {
                        await AppUnregistered.SafeInvokeAsync(this, new AppRegistrationStateEventArgs(id, name)).ConfigureAwait(false);
                    }

                    _log.Info($"Unregistered client app {clientAppId}");
                    return true;
                }
            }
        }
        catch (ClientNotRegisteredException ex)
        {
            _log.Info($"Client is not yet registered").Debug(ex);
            throw;
        }
        catch (Exception ex)
        {
            const string msg = "Failed to unregister client";
            _log.Error(msg).Debug(ex, msg);
            throw;
        }

        return false;
    }

    #endregion

    #region IStreamingSupport

    /// <summary>
    /// Implementation of IDataStreaming.SubscribeToDatatypeAsync.
    /// Allows for subscribing, for a specific client app, to streaming of a specific datatype.
    /// The client will receive callbacks with any updates to the requested datatype.
    /// </summary>
    /// <param name="clientAppId"></param>
    /// <param name="datatypeId"></param>
    /// <param name="itemId"></param>
    /// <param name="observer"></param>
    /// <param name="ct"></param>
    /// <returns>
    /// IDisposable that must be called to unsubscribe from the datatype.
    /// </returns>
    public async Task<IMarshalableDisposable> SubscribeToDatatypeAsync(ClientAppId clientAppId,
                                                                       DatatypeId datatypeId,
                                                                       ItemId itemId,
                                                                       IObserver<DatatypeStreamingArg> observer,
                                                                       CancellationToken ct) // Returns Disposable
    {
        using var linkedTokenSource = LinkToken(ct);

        await WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        // Throws ClientNotRegisteredException before any local observer is created, so a rejected
        // subscription leaves nothing to clean up.
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // The caller's observer is wrapped in a local observer that is handed to the data manager;
        // the wrapper is removed later using the original observer as the key.
        var localObserver = _localObservers.Create(observer);
        var disposable = await DataManager.SubscribeToDatatypeAsync(clientAppId, datatypeId, itemId, localObserver, linkedTokenSource.Token).ConfigureAwait(false);

        // Disposing the returned object disposes the data manager's subscription, if one was
        // returned, and the finally step removes the local observer even when that disposal
        // throws.
        return new MarshalableDisposable(() => // Pseudo-Disposable
                                         {
                                             try
                                             {
                                                 disposable?.Dispose();
                                             }
                                             finally
                                             {
                                                 _localObservers.Remove(observer);
                                             }
                                         });
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Used by the streaming and file-removal paths; the exception type lets callers tell an
    /// unregistered client apart from other failures.
    /// </summary>
    protected async Task ValidateClientRegisteredAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        if (!await DataManager.IsClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false))
        {
            throw new ClientNotRegisteredException("The client is not registered.");
        }
    }

    #endregion

    #region Initialization Notification Support

    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        // Unlike the request methods, this does not wait for start; it reports the current state
        // immediately.
        return await _notificationSupport.GetCurrentInitializationStateAsync().ConfigureAwait(false);
    }

    #endregion

    #region Secure File Store

    /// <summary>
    /// Retrieval performs no registration check; the plugin receives the file id first and the app
    /// id second, and its pair of strings is returned unchanged.
    /// </summary>
    public async Task<(string, string)> RetrieveFileAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct)
    {
        using var linkedTokenSource = LinkToken(ct);

        // Reassigning ct makes the start wait and the plugin call observe handler-wide
        // cancellation as well as the caller's.
        ct = linkedTokenSource.Token;
        await WaitForStartAsync(ct).ConfigureAwait(false);
        return await SecureFileStorePlugin.RetrieveFileAsync(fileId, appId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Removes the file with the provided SecureFileId.
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="fileId"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public async Task RemoveFileAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct)
    {
        using var linkedTokenSource = LinkToken(ct);

        ct = linkedTokenSource.Token;
        await WaitForStartAsync(ct).ConfigureAwait(false);
        await ValidateClientRegisteredAsync(appId, ct).ConfigureAwait(false);
        // Removal happens only after the app's registration is confirmed; the plugin call itself
        // is given the file id alone.
        await SecureFileStorePlugin.RemoveFileAsync(fileId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Checks if the file with the provided SecureFileId exists.
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="fileId"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public async Task<bool> FileExistsAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct)
    {
        using var linkedTokenSource = LinkToken(ct);

        ct = linkedTokenSource.Token;
        await WaitForStartAsync(ct).ConfigureAwait(false);
        // Like retrieval, the existence check does not verify registration, and only the file id
        // reaches the plugin.
        return await SecureFileStorePlugin.FileExistsAsync(fileId, ct).ConfigureAwait(false);
    }

    #endregion
}
