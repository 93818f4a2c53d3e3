/*
 * Queues notification and popup operations that other plugins submit, for one user SID or for all
 * of them, and hands them one at a time to the systray clients that poll for them. Each request
 * method waits on the single `_lock` semaphore, checks IsRunning, builds an operation and sends it
 * through AddNotificationOperationAsync. That method records the operation in OperationCache,
 * pushes it into the per-SID queues of OperationQueueBySid, launches the target systray and raises
 * NewNotificationOperation. Clients pull work through GetNextNotificationOperationAsync, which
 * checks the user's preferences, creates the SID's queue on first use, serves Critical before Info
 * and localizes the result. User actions and acknowledgements go back into OperationCache and
 * ResponseCache. IsRunning starts from the parameters object, becomes true once
 * RestoreFromStorageAsyncIfNeeded has restored both caches, and becomes false in OnStopPlugin.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.Extensions;
using Torritix.Client.Framework.Common.Interfaces;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Microsoft;
using NGA.Manager.Interfaces;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin;

/// <summary>
/// Implements "INotificationRequest", "INotificationSystray" and "ISystrayNotificationRequest" to get the request to the notification plugin.
/// </summary>
[Descriptor(Description = NotificationPlugin.PluginDescription)]
[Publisher(Name = NotificationPlugin.PublisherCompany, Website = NotificationPlugin.PublisherWebsite, Support = NotificationPlugin.PublisherSupport)]
[PluginRequires(Id = "{3FE599CB-CD16-44B3-B690-181A50F4582E}", Version = "1.0.0")]
[PublishedInterface(typeof(INotificationRequest), typeof(ISystraySpecificNotificationRequest))]
[PublishedUnelevatedInterface(typeof(INotificationSystray))]
[Plugin("{796becec-fd5a-450e-87e7-fad20cf2ea12}", PluginName, PluginOrderGroupType.NotSet, Version = PluginVersion)]
[SupportedOSPlatform("windows")]
public sealed class NotificationPlugin : IAgentPlugin, INotificationRequest, INotificationSystray, ISystraySpecificNotificationRequest, IStopSession, IDrainResponseCache, IRestoreFromStorage
{
    #region Constants

    /// <summary>
    /// Passed to NotificationPluginParameters by the public constructor together with the agent; it
    /// is not used anywhere else in this class.
    /// </summary>
    private const string LogId = "NotiPgn";
    private const string PluginName = "MyTorritix Notification Plugin";
    /// <summary>
    /// Used for both PluginVersion and PluginApiVersion in GetAgentPluginInfo, and as the Version
    /// of the Plugin attribute, so changing it changes all three.
    /// </summary>
    private const string PluginVersion = "1.0.0";
    /// <summary>
    /// Same GUID text as the one in the Plugin attribute on the class; GetAgentPluginInfo parses it
    /// with new Guid, so the text must stay a valid GUID or that call throws FormatException.
    /// </summary>
    private const string PluginId = "{796becec-fd5a-450e-87e7-fad20cf2ea12}";
    private const string PluginDescription = "Action Center Notification";
    private const string PublisherCompany = "Torritix Inc";
    private const string PublisherWebsite = "https://torritix.com";
    private const string PublisherSupport = "Contact DCF Team.";

    #endregion

    #region Properties
    /// <summary>
    /// Kept only so that Dispose can dispose it; every other dependency below is copied out of it
    /// in the internal constructor.
    /// </summary>
    private INotificationPluginParameters NotificationPluginParameters { get; }

    /// <summary>
    /// Holds user actions and operation results keyed by the id of the plugin that created the
    /// notification; DrainResponseCacheAsync runs its queues and RestoreFromStorageAsyncIfNeeded
    /// reloads it.
    /// </summary>
    private IResponseCache ResponseCache { get; }

    /// <summary>
    /// Stores every operation added through AddNotificationOperationAsync, plus actions and results
    /// keyed by SID; StartSessionAsync reads unsent operations from it, and the update methods ask
    /// it whether an update is valid.
    /// </summary>
    private IOperationCache OperationCache { get; }

    /// <summary>
    /// Cancelled once in OnStopPlugin; its token is the one passed to the lock waits that have no
    /// caller token and to every fire-and-forget event dispatch.
    /// </summary>
    private CancellationTokenSource CancellationTokenSource { get; } = new CancellationTokenSource();

    /// <summary>
    /// Copy of CancellationTokenSource.Token taken in the constructor; it is the same token object
    /// after Cancel, so it reports cancellation from then on.
    /// </summary>
    private CancellationToken CancellationToken { get; }

    /// <summary>
    /// Per-SID operation queues; a queue exists for a SID only after StartSessionAsync created it
    /// and until StopSession removes it, and UserCount is the number of such queues checked before
    /// raising the event.
    /// </summary>
    private OperationQueueBySid OperationQueueBySid { get; }


    /// <summary>
    /// Registered with the agent in OnStartPlugin and unregistered in OnStopPlugin; it receives
    /// this plugin and the session-to-SID lookup.
    /// </summary>
    private SessionChangeEventHandler SessionChangeEventHandler { get; }


    /// <summary>
    /// Subscribed to the plugin manager's PluginsStarted and PluginsStopped events; it receives
    /// this instance in two parameter positions, so it can call back into the plugin through the
    /// interfaces those positions expect.
    /// </summary>
    private PluginsStartedStoppedEventHandler PluginsStartedStoppedEventHandler { get; }

    /// <summary>
    /// Only checked for null in RestoreFromStorageAsyncIfNeeded; a null result there means storage
    /// is not available yet and the restore is refused.
    /// </summary>
    private Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }

    /// <summary>
    /// Source read by GetLegacyPreferenceValue when the notification preference plugin has no entry
    /// for the user; the function may return null.
    /// </summary>
    private Func<IPreference> GetPreferencePluginFunc { get; }

    /// <summary>
    /// Used by the overloads without a systray id, which pass it to SystrayHelper.GetSystrayIdAsync
    /// to resolve the systray id they then forward.
    /// </summary>
    public Func<INotificationProtocolURI> GetNotificationProtocolUriPluginFunc { get; }

    /// <summary>
    /// Queried first by IsNotificationsUnSubscribed; a null result is logged and treated as
    /// subscribed, without falling back to GetPreferencePluginFunc.
    /// </summary>
    public Func<INotificationPreference> GetNotificationPreferencePluginFunc { get; }

    /// <summary>
    /// Maps a numeric session id to a user SID; the GetNextNotificationOperationAsync overload
    /// without a SID uses it with the caller's session id.
    /// </summary>
    private Func<uint, string> GetSidForSessionIdFunc { get; }

    /// <summary>
    /// Asked to launch the target systray every time AddNotificationOperationAsync adds an
    /// operation, including remove operations.
    /// </summary>
    private ISystrayLauncher SystrayLauncher { get; }

    /// <summary>
    /// Makes the storage restore happen once; it is cleared in the finally block of
    /// RestoreFromStorageAsyncIfNeeded only when IsRunning is true at that point.
    /// </summary>
    private bool IsFirst { get; set; } = true;

    /// <summary>
    /// Single-slot semaphore that serialises every public request, the stop path and the restore;
    /// SemaphoreSlim is not reentrant, so code that already holds it must call only private helpers
    /// that do not wait on it again.
    /// </summary>
    private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Gate checked by ThrowIfNotRunning in every request method; initial value comes from the
    /// parameters object, RestoreFromStorageAsyncIfNeeded sets it true and OnStopPlugin sets it
    /// false, all while holding _lock.
    /// </summary>
    private bool IsRunning { get; set; }

    /// <summary>
    /// Used to register for the session change event and to reach the plugin manager for plugin
    /// events and plugin lookup.
    /// </summary>
    private IAgent Agent { get; }

    private ILog Log { get; }

    /// <summary>
    /// Returns an accessor whose Get gives the calling client's context; its AgentId is used as the
    /// systray id when a client asks for its next operation.
    /// </summary>
    private Func<IAsyncDataAccessor<ICallerContext>> GetCallerContextFunc { get; }
    #endregion

    /// <summary>
    /// Initializes a new instance of the NotificationPlugin class.
    /// </summary>
    /// <param name="agent">The DCF agent object.</param>
    public NotificationPlugin(IAgent agent) : this(agent, new NotificationPluginParameters(agent, LogId))
    {
    }

    /// <summary>
    /// Copies every dependency out of param and builds the two event handlers here, giving them
    /// this instance, so they exist before OnStartPlugin subscribes them to agent events.
    /// </summary>
    internal NotificationPlugin(IAgent agent, INotificationPluginParameters param)
    {
        NotificationPluginParameters = param;
        Agent = agent;
        Log = param.Log;
        OperationCache = param.OperationCache;
        OperationQueueBySid = param.OperationQueueBySid;
        OperationCache = param.OperationCache;
        ResponseCache = param.ResponseCache;
        // Taken from the parameters rather than hard-coded, so request methods work immediately
        // only when the parameters say so; otherwise they fail until
        // RestoreFromStorageAsyncIfNeeded has run.
        IsRunning = param.IsRunning;
        GetStoragePluginFunc = param.GetStoragePluginFunc;

        // Read once here; the property keeps returning this token, which becomes cancelled when
        // OnStopPlugin calls Cancel.
        CancellationToken = CancellationTokenSource.Token;
        // Built after the token is read; the handler gets this plugin twice so it can reach the
        // drain and restore entry points when other plugins start or stop.
        PluginsStartedStoppedEventHandler = new PluginsStartedStoppedEventHandler(param.Log, this, this);

        // The handler gets the same session-to-SID function that GetSidForSessionIdFunc holds, so
        // both map session ids the same way.
        SessionChangeEventHandler = new SessionChangeEventHandler(this, param.Log, param.GetSidForSessionIdFunc);

        GetPreferencePluginFunc = param.GetPreferencePluginFunc;
        GetNotificationProtocolUriPluginFunc = param.GetNotificationProtocolUriPluginFunc;
        SystrayLauncher = param.SystrayLauncher;
        GetCallerContextFunc = param.GetCallerContextFunc;
        GetSidForSessionIdFunc = param.GetSidForSessionIdFunc;
        GetNotificationPreferencePluginFunc = param.GetNotificationPreferencePluginFunc;
    }

    /// <summary>
    /// Builds the plugin description from the constants; new Guid parses PluginId on every call, so
    /// the result always carries the same GUID as the Plugin attribute text.
    /// </summary>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return new AgentPluginInfo
        {
            PluginName = PluginName,
            PluginGuid = new Guid(PluginId),
            PluginVersion = PluginVersion,
            PluginApiVersion = PluginVersion,
            PluginDescription = PluginDescription
        };
    }

    /// <summary>
    /// Subscribes to the session change event and the plugin start and stop events, then feeds
    /// already-loaded response plugins to the handler; any failure is logged and swallowed, so the
    /// plugin can stay partly subscribed.
    /// </summary>
    public void OnStartPlugin()
    {
        Log.Info($"{nameof(OnStartPlugin)} started");
        try
        {
            // The event id string here must be the same one passed to UnregisterForEvent in
            // OnStopPlugin, or the handler stays registered after stop.
            Agent.RegisterForEvent("{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}", SessionChangeEventHandler.OnSessionChangeEvent);
            Agent.PluginManager.PluginsStarted += PluginsStartedStoppedEventHandler.OnPluginsStarted;
            Agent.PluginManager.PluginsStopped += PluginsStartedStoppedEventHandler.OnPluginsStopped;
            // Runs after the PluginsStarted subscription, so plugins that were loaded before this
            // point are handed to the handler here, and ones that start later arrive through the
            // event.
            RequestRequiredPluginTypes();
        }
        catch (Exception ex)
        {
            var message = $"{nameof(OnStartPlugin)} failed: " + ex.Message;
            Log.Error(ex, message);
        }
    }

    /// <summary>
    /// Waits for the lock synchronously, so it blocks until any request currently inside the lock
    /// has finished, then cancels the token, clears IsRunning and unsubscribes from agent events.
    /// </summary>
    public void OnStopPlugin()
    {
        Log.Info($"{nameof(OnStopPlugin)} started");

        // Uses the plugin's own token; before Cancel has run this only waits for the lock, so an
        // in-flight request completes its cache and queue changes before the stop proceeds.
        _lock.Wait(CancellationToken);
        Log.Trace($"{nameof(OnStopPlugin)} lock");
        {
            try
            {
                // After this, the lock waits that pass CancellationToken (StopSession,
                // DrainResponseCacheAsync, RestoreFromStorageAsyncIfNeeded) throw
                // OperationCanceledException, and later event dispatches receive a cancelled
                // token.
                CancellationTokenSource.Cancel();

                // From here on every request method fails in ThrowIfNotRunning with
                // InvalidOperationException, which its catch block logs and rethrows as
                // NotificationPluginException.
                IsRunning = false;
                Agent.UnregisterForEvent("{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}", SessionChangeEventHandler.OnSessionChangeEvent);
                Agent.PluginManager.PluginsStarted -= PluginsStartedStoppedEventHandler.OnPluginsStarted;
                Agent.PluginManager.PluginsStopped -= PluginsStartedStoppedEventHandler.OnPluginsStopped;
            }
            catch (Exception ex)
            {
                var message = $"{nameof(OnStopPlugin)} failed: " + ex.Message;
                Log.Error(ex, message);
            }
            finally
            {
                // Released in finally so the lock is freed even when unregistering or
                // unsubscribing throws; that exception has already been logged and is not
                // rethrown.
                _lock.Release();
                Log.Trace($"{nameof(OnStopPlugin)} unlock");
            }
        }
    }

    /// <inheritdoc/>
    public event EventHandler<NewNotificationOperationEventArgs>? NewNotificationOperation;

    /// <inheritdoc/>
    public async Task<NotificationOperation?> GetNextNotificationOperationAsync(string sid, CultureInfo locale, CancellationToken cancellationToken)
    {
        // Reads the caller's context so its AgentId can be passed on as the systray id; only
        // operations addressed to that systray are returned to this caller.
        var callerContext = GetCallerContextFunc().Get();
        var message = $"Caller: {callerContext.ClientName} with ID: {callerContext.AgentId}, in Session: {callerContext.SessionId}, from Process ID: {callerContext.ProcessId}";
        Log.Info(message);
        // Same path as the SID-less overload; the SID given by the caller is used as is and is
        // validated by the private overload.
        return await GetNextNotificationOperationAsync(sid, locale, callerContext.AgentId, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<NotificationOperation?> GetNextNotificationOperationAsync(CultureInfo locale, CancellationToken cancellationToken)
    {
        // Overload for callers that do not pass a SID; the SID is derived from the caller's
        // session id instead.
        var callerContext = GetCallerContextFunc().Get();
        // Stays empty when the caller's context has no session id, in which case the private
        // overload rejects it with NotificationPluginException before taking the lock.
        var sid = string.Empty;

        if (callerContext.SessionId.HasValue)
        {
            // The cast is reached only after HasValue was checked, so the nullable session id
            // always has a value here.
            sid = GetSidForSessionIdFunc.Invoke((uint)callerContext.SessionId);
        }

        var message = $"Caller: {callerContext.ClientName} with ID: {callerContext.AgentId}, in Session: {callerContext.SessionId}, from Process ID: {callerContext.ProcessId}, for User ID: {sid}";
        Log.Info(message);
        return await GetNextNotificationOperationAsync(sid, locale, callerContext.AgentId, cancellationToken);
    }

    /// <summary>
    /// Core of both public overloads: validates the SID, takes the lock, checks IsRunning, picks
    /// the next Critical or Info operation for this SID and systray, then localizes it for the
    /// requested culture.
    /// </summary>
    private async Task<NotificationOperation?> GetNextNotificationOperationAsync(string sid, CultureInfo locale, Guid systrayId, CancellationToken cancellationToken)
    {
        // Checked before the lock is taken; null, empty and whitespace-only SIDs are all refused,
        // because the queues and caches are keyed by SID.
        if (string.IsNullOrWhiteSpace(sid))
        {
            throw new NotificationPluginException($"{nameof(GetNextNotificationOperationAsync)} failed, since user Sid is Null or empty");
        }

        Log.Info("GetNextNotificationOperationAsync started with sid: " + sid);
        // Checked once before waiting and again after acquiring the lock, so a request cancelled
        // while it waited does not touch the queues.
        cancellationToken.ThrowIfCancellationRequested();

        // A cancellation seen here throws OperationCanceledException directly, because the wait is
        // outside the try; failures inside the try are instead rethrown as
        // NotificationPluginException.
        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"{nameof(GetNextNotificationOperationAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            // Returns the first Critical operation if there is one, otherwise the first Info
            // operation, or null when the user has unsubscribed or both queues are empty.
            INotificationOperation? operation = await GetNextNotificationOperationForSidAsync(sid, systrayId);
            // Null passes through unchanged; only operations whose source type is listed by
            // LocaleHelper are replaced by a localized copy.
            operation = GetLocaleNotificationOperation(operation, locale);

            Log.Info($"{nameof(GetNextNotificationOperationAsync)}: Returned {operation?.NotificationParameters.NotificationId}");

            // The public contract returns NotificationOperation, so any operation whose runtime
            // type is not a NotificationOperation comes back as null here.
            return operation as NotificationOperation;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{nameof(GetNextNotificationOperationAsync)} failed");
            // The original exception is only written to the log; callers see a
            // NotificationPluginException that carries just the method name.
            throw new NotificationPluginException($"{nameof(GetNextNotificationOperationAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"{nameof(GetNextNotificationOperationAsync)} unlock");

        }
    }

    /// <inheritdoc/>
    public async Task NotificationActivatedAsync(UserAction userAction, CancellationToken cancellationToken)
    {
        Log.Info($"{nameof(NotificationActivatedAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        // Held for the whole update so the action reaches both caches without another request
        // running in between.
        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"{nameof(NotificationActivatedAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            // Inside the try, so a null userAction throws ArgumentNullException, which is logged
            // and rethrown as NotificationPluginException.
            Requires.NotNull(userAction, nameof(userAction));

            Log.Trace($"{nameof(NotificationActivatedAsync)} Sid is {userAction.Sid}");
            // The operation cache is written first, keyed by the user's SID; if the response-cache
            // write below throws, the action stays recorded here and the caller still gets
            // NotificationPluginException.
            await OperationCache.AddUserActionAsync(userAction.Sid, userAction);

            // Keyed by the plugin that created the notification, so DrainResponseCacheAsync can
            // later deliver the action to that plugin's queue.
            await ResponseCache.AddUserActionAsync(userAction.PluginId, userAction);

        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{nameof(NotificationActivatedAsync)} failed");
            throw new NotificationPluginException($"{nameof(NotificationActivatedAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"{nameof(NotificationActivatedAsync)} unlock");

        }
    }

    /// <inheritdoc/>
    public async Task NotificationOperationAcknowledgedAsync(OperationResult operationResult, CancellationToken cancellationToken)
    {
        Log.Info($"{nameof(NotificationOperationAcknowledgedAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        // Same locking and running checks as the other requests; the result is recorded per SID
        // and per originating plugin, in that order.
        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"{nameof(NotificationOperationAcknowledgedAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            // Inside the try, so a null result is logged and rethrown as
            // NotificationPluginException rather than surfacing as ArgumentNullException.
            Requires.NotNull(operationResult, nameof(operationResult));

            Log.Trace($"{nameof(NotificationOperationAcknowledgedAsync)} Sid is {operationResult.Sid}");
            // Recorded against the user's SID first, then against the plugin that created the
            // notification; a failure in the second call leaves the first entry in place.
            await OperationCache.AddOperationResultAsync(operationResult.Sid, operationResult);

            await ResponseCache.AddOperationResultAsync(operationResult.PluginId, operationResult);

        }
        catch (Exception ex)
        {
            // The rethrown message includes the notification id, so the caller's error identifies
            // which acknowledgement failed.
            string message = $"{nameof(NotificationOperationAcknowledgedAsync)} failed, notificationId:{operationResult.NotificationId}";
            Log.Error(ex, message);
            throw new NotificationPluginException(message);
        }
        finally
        {
            _lock.Release();
            Log.Trace($"{nameof(NotificationOperationAcknowledgedAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task<Guid> NewNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleBodyParameters localeBodyParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // The systray id is checked before the lock and outside any try, so an empty Guid reaches
        // the caller as an ArgumentException rather than a NotificationPluginException.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewNotificationForAllSidsAsync)} started");
        // Passes a null SID, which AddNotificationOperationAsync treats as a broadcast to every
        // queue that currently exists.
        return await NewNotificationAsync(pluginId, systrayId, localeBodyParameters, notificationDuration, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<Guid> NewNotificationAsync(Guid pluginId, Guid systrayId, LocaleBodyParameters localeBodyParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Checked again here because callers can reach this method directly; this check runs
        // before the lock is taken.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewNotificationAsync)} started");
        // Cancellation before the lock wait throws OperationCanceledException without wrapping;
        // the second check after the wait is inside the try and gets wrapped.
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewNotificationAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            // Inside the try, so a null parameters object becomes a logged
            // NotificationPluginException.
            Requires.NotNull(localeBodyParameters, nameof(localeBodyParameters));

            // Unlike the systray id, an empty plugin id is rejected inside the try and therefore
            // surfaces as NotificationPluginException.
            RequiresNonEmptyGuid(pluginId, "pluginId");
            // A fresh id is generated for every call and returned to the caller, who needs it for
            // later update and remove calls on the same notification.
            var notificationId = Guid.NewGuid();
            // The default parameters and the localized parameters are both stored; which set is
            // shown is decided per caller culture when the operation is fetched.
            var notification = new NotificationOperationInternal(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                localeBodyParameters.DefaultParameters,
                notificationDuration,
                localeBodyParameters.LocalizedParameters);
            // Called while the lock is held, so the cache write, queue insertion, systray launch
            // and event all happen before another request can run.
            await AddNotificationOperationAsync(notification);

            return notificationId;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(NewNotificationAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(NewNotificationAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewNotificationAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task<Guid> NewNotificationWithButtonsForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationWithButtonsParameters localeNewNotificationWithButtonsParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Same pattern as the other ForAllSids methods: check the systray id, then forward with a
        // null SID so the operation is broadcast.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewNotificationWithButtonsForAllSidsAsync)} started");
        return await NewNotificationWithButtonsAsync(pluginId, systrayId, localeNewNotificationWithButtonsParameters, notificationDuration, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<Guid> NewNotificationWithButtonsAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationWithButtonsParameters localeNewNotificationWithButtonsParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Same flow as NewNotificationAsync, but the operation is built from the buttons
        // parameters; an empty systray id fails here before the lock.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewNotificationWithButtonsAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewNotificationWithButtonsAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNull(localeNewNotificationWithButtonsParameters, nameof(localeNewNotificationWithButtonsParameters));

            // Empty plugin id is rejected inside the try, so it is logged and rethrown as
            // NotificationPluginException.
            RequiresNonEmptyGuid(pluginId, "pluginId");
            var notificationId = Guid.NewGuid();
            // Built from the default and localized button parameters; the duration is stored with
            // the operation.
            var notification = new NotificationOperationInternal(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                localeNewNotificationWithButtonsParameters.DefaultParameters,
                notificationDuration,
                localeNewNotificationWithButtonsParameters.LocalizedParameters);
            await AddNotificationOperationAsync(notification);
            return notificationId;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(NewNotificationWithButtonsAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(NewNotificationWithButtonsAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewNotificationWithButtonsAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task<Guid> NewProgressBarNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarParameters localeNewProgressBarParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the progress bar notification goes to every existing queue.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationForAllSidsAsync)} started");
        return await NewProgressBarNotificationAsync(pluginId, systrayId, localeNewProgressBarParameters, notificationDuration, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<Guid> NewProgressBarNotificationAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarParameters localeNewProgressBarParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Same flow as NewNotificationAsync, with the progress bar parameters; the returned id is
        // what UpdateProgressBarNotificationAsync must be given later.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNull(localeNewProgressBarParameters, nameof(localeNewProgressBarParameters));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            var notificationId = Guid.NewGuid();
            // The default and localized progress bar parameters travel with the operation until it
            // is localized on retrieval.
            var notification = new NotificationOperationInternal(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                localeNewProgressBarParameters.DefaultParameters,
                notificationDuration,
                localeNewProgressBarParameters.LocalizedParameters);
            await AddNotificationOperationAsync(notification);

            return notificationId;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task<Guid> NewProgressBarNotificationWithButtonsForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarWithButtonsParameters localeNewProgressBarWithButtonsParameters, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID; the combined progress bar and buttons notification is
        // broadcast to all existing queues.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationWithButtonsForAllSidsAsync)} started");
        return await NewProgressBarNotificationWithButtonsAsync(pluginId, systrayId, localeNewProgressBarWithButtonsParameters, notificationDuration, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<Guid> NewProgressBarNotificationWithButtonsAsync(Guid pluginId, Guid systrayId, LocaleNewProgressBarWithButtonsParameters localeNewProgressBarWithButtonsParameters, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Same flow as the other create methods, using the progress bar with buttons parameters.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewProgressBarNotificationWithButtonsAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest -  {nameof(NewProgressBarNotificationWithButtonsAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNull(localeNewProgressBarWithButtonsParameters, nameof(localeNewProgressBarWithButtonsParameters));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            var notificationId = Guid.NewGuid();
            // Built from the default and localized parameters of the combined progress bar and
            // buttons request.
            var notification = new NotificationOperationInternal(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                localeNewProgressBarWithButtonsParameters.DefaultParameters,
                notificationDuration,
                localeNewProgressBarWithButtonsParameters.LocalizedParameters);
            await AddNotificationOperationAsync(notification);
            return notificationId;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{nameof(NewProgressBarNotificationWithButtonsAsync)} failed");
            throw new NotificationPluginException($"{nameof(NewProgressBarNotificationWithButtonsAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest -  {nameof(NewProgressBarNotificationWithButtonsAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task UpdateProgressBarNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateProgressBarParameters localeUpdateProgressBarParameters, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID, so the update is broadcast the same way the original
        // notification was.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(UpdateProgressBarNotificationForAllSidsAsync)} started");
        await UpdateProgressBarNotificationAsync(pluginId, systrayId, notificationId, localeUpdateProgressBarParameters, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task UpdateProgressBarNotificationAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateProgressBarParameters localeUpdateProgressBarParameters, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Sends an update for an existing notification id; the update only goes out when
        // OperationCache accepts it.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest -  {nameof(UpdateProgressBarNotificationAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateProgressBarNotificationAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNull(localeUpdateProgressBarParameters, nameof(localeUpdateProgressBarParameters));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            // Reuses the caller's notificationId instead of generating one, so the update refers
            // to the existing notification; no duration is passed for updates.
            var notification = new NotificationOperationInternal(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                localeUpdateProgressBarParameters.DefaultParameters,
                localeUpdateProgressBarParameters.LocalizedParameters);
            // When IsValidUpdate returns false the update is dropped: nothing is cached, queued or
            // launched, and the method still returns normally.
            if (OperationCache.IsValidUpdate(notification))
            {
                await AddNotificationOperationAsync(notification);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{nameof(UpdateProgressBarNotificationAsync)} failed");
            throw new NotificationPluginException($"{nameof(UpdateProgressBarNotificationAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateProgressBarNotificationAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task<Guid> NewNotificationFromMetaDataForAllSidsAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationFromMetaData localeNewNotificationFromMetaData, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the metadata notification is broadcast to all existing
        // queues.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewNotificationFromMetaDataForAllSidsAsync)} started");
        return await NewNotificationFromMetaDataAsync(pluginId, systrayId, localeNewNotificationFromMetaData, notificationDuration, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<Guid> NewNotificationFromMetaDataAsync(Guid pluginId, Guid systrayId, LocaleNewNotificationFromMetaData localeNewNotificationFromMetaData, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Creates a notification from an XML payload and bind values rather than fixed parameters;
        // otherwise the same flow as NewNotificationAsync.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewNotificationFromMetaDataAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewNotificationFromMetaDataAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNull(localeNewNotificationFromMetaData, nameof(localeNewNotificationFromMetaData));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            var notificationId = Guid.NewGuid();
            // Carries both default and localized XML payloads and bind values, so localization on
            // retrieval can pick the matching pair.
            var notification = new NotificationOperationInternal(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                localeNewNotificationFromMetaData.DefaultXmlPayload,
                notificationDuration,
                localeNewNotificationFromMetaData.LocalizedXmlPayload,
                localeNewNotificationFromMetaData.DefaultBindValues,
                localeNewNotificationFromMetaData.LocalizedBindValues);

            await AddNotificationOperationAsync(notification);
            return notificationId;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(NewNotificationFromMetaDataAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(NewNotificationFromMetaDataAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewNotificationFromMetaDataAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task UpdateNotificationFromMetaDataForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateNotificationFromMetaData localeUpdateNotificationFromMetaData, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the metadata update is broadcast.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(UpdateNotificationFromMetaDataForAllSidsAsync)} started");
        await UpdateNotificationFromMetaDataAsync(pluginId, systrayId, notificationId, localeUpdateNotificationFromMetaData, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task UpdateNotificationFromMetaDataAsync(Guid pluginId, Guid systrayId, Guid notificationId, LocaleUpdateNotificationFromMetaData localeUpdateNotificationFromMetaData, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Updates only the bind values of an existing metadata notification; the XML payload is
        // not resent.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(UpdateNotificationFromMetaDataAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateNotificationFromMetaDataAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNull(localeUpdateNotificationFromMetaData, nameof(localeUpdateNotificationFromMetaData));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            // Only the default and localized bind values are carried, under the existing
            // notificationId.
            var notification = new NotificationOperationInternal(
               new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
               localeUpdateNotificationFromMetaData.DefaultBindValues,
               localeUpdateNotificationFromMetaData.LocalizedBindValues);
            // A rejected update is silently skipped; the caller gets no error and no operation is
            // queued.
            if (OperationCache.IsValidUpdate(notification))
            {
                await AddNotificationOperationAsync(notification);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(UpdateNotificationFromMetaDataAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(UpdateNotificationFromMetaDataAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateNotificationFromMetaDataAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task<Guid> NewCustomNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the custom notification is broadcast to every existing
        // queue.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewCustomNotificationForAllSidsAsync)} started");
        return await NewCustomNotificationAsync(pluginId, systrayId, sysTrayPluginId, customNotification, notificationDuration, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<Guid> NewCustomNotificationAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Creates a notification whose content is a caller-supplied string for a specific systray
        // plugin; the type is Notification.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewCustomNotificationAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewCustomNotificationAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            // New custom notifications refuse an empty string as well as null, while
            // UpdateCustomNotificationAsync only refuses null.
            Requires.NotNullOrEmpty(customNotification, nameof(customNotification));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            // Both the requesting plugin id and the systray plugin id must be non-empty; either
            // failure is logged and rethrown as NotificationPluginException.
            RequiresNonEmptyGuid(sysTrayPluginId, "sysTrayPluginId");

            var notificationId = Guid.NewGuid();
            // Uses NotificationOperation directly, carrying the systray plugin id and the raw
            // custom content together with the duration.
            var notification = new NotificationOperation(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                sysTrayPluginId,
                customNotification,
                notificationDuration,
                NotificationType.Notification);
            await AddNotificationOperationAsync(notification);

            return notificationId;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(NewCustomNotificationAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(NewCustomNotificationAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewCustomNotificationAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task UpdateCustomNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the custom notification update is broadcast.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomNotificationForAllSidsAsync)} started");

        await UpdateCustomNotificationAsync(pluginId, systrayId, notificationId, sysTrayPluginId, customNotification, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task UpdateCustomNotificationAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Updates an existing custom notification; the content may be an empty string here but not
        // null.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomNotificationAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomNotificationAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNull(customNotification, nameof(customNotification));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            RequiresNonEmptyGuid(sysTrayPluginId, "sysTrayPluginId");
            // Same shape as the create path but without a duration, under the caller's existing
            // notificationId.
            var notification = new NotificationOperation(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                sysTrayPluginId,
                customNotification,
                NotificationType.Notification);

            // Only a valid update reaches the queues; an invalid one returns without error.
            if (OperationCache.IsValidUpdate(notification))
            {
                await AddNotificationOperationAsync(notification);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(UpdateCustomNotificationAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomNotificationAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomNotificationAsync)} unlock");
        }
    }


    /// <inheritdoc/>
    public async Task RemoveNotificationForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the removal reaches every existing queue.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(RemoveNotificationForAllSidsAsync)} started");
        await RemoveNotificationAsync(pluginId, systrayId, notificationId, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task RemoveNotificationAsync(Guid pluginId, Guid systrayId, Guid notificationId, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Sends a remove operation through the normal add path; no IsValidUpdate check is made, so
        // removes are always queued.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(RemoveNotificationAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(RemoveNotificationAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            RequiresNonEmptyGuid(pluginId, "pluginId");
            // A remove operation carries only the notification parameters and the Notification
            // type; it still goes to the cache, the queues and the systray launcher.
            var notification = new NotificationOperation(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                NotificationType.Notification);
            await AddNotificationOperationAsync(notification);

        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(RemoveNotificationAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(RemoveNotificationAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(RemoveNotificationAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task<Guid> NewCustomPopupForAllSidsAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the popup is broadcast to all existing queues.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewCustomPopupForAllSidsAsync)} started");
        return await NewCustomPopupAsync(pluginId, systrayId, sysTrayPluginId, customNotification, notificationDuration, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<Guid> NewCustomPopupAsync(Guid pluginId, Guid systrayId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Same as NewCustomNotificationAsync except the operation type is Popup.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(NewCustomPopupAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewCustomPopupAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            Requires.NotNullOrEmpty(customNotification, nameof(customNotification));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            RequiresNonEmptyGuid(sysTrayPluginId, "sysTrayPluginId");
            var notificationId = Guid.NewGuid();
            // The Popup type distinguishes this from a custom notification with the same content
            // and ids.
            var notification = new NotificationOperation(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                sysTrayPluginId,
                customNotification,
                notificationDuration,
                NotificationType.Popup);
            await AddNotificationOperationAsync(notification);

            return notificationId;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{nameof(NewCustomPopupAsync)} failed");
            throw new NotificationPluginException($"{nameof(NewCustomPopupAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(NewCustomPopupAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task UpdateCustomPopupForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the popup update is broadcast.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomPopupForAllSidsAsync)} started");
        await UpdateCustomPopupAsync(pluginId, systrayId, notificationId, sysTrayPluginId, customNotification, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task UpdateCustomPopupAsync(Guid pluginId, Guid systrayId, Guid notificationId, Guid sysTrayPluginId, string customNotification, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Updates an existing popup; as with custom notifications, null content is refused and
        // empty content is accepted.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomPopupAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomPopupAsync)} lock");
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();
            Requires.NotNull(customNotification, nameof(customNotification));

            RequiresNonEmptyGuid(pluginId, "pluginId");
            RequiresNonEmptyGuid(sysTrayPluginId, "sysTrayPluginId");
            var notification = new NotificationOperation(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                sysTrayPluginId,
                customNotification,
                NotificationType.Popup);

            // An update that OperationCache rejects is dropped without an error.
            if (OperationCache.IsValidUpdate(notification))
            {
                await AddNotificationOperationAsync(notification);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(UpdateCustomPopupAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomPopupAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"ISystraySpecificNotificationRequest - {nameof(UpdateCustomPopupAsync)} unlock");
        }
    }

    /// <inheritdoc/>
    public async Task RemoveCustomPopupForAllSidsAsync(Guid pluginId, Guid systrayId, Guid notificationId, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Forwards with a null SID so the popup removal reaches every existing queue.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystrayNotificationRequest - {nameof(RemoveCustomPopupForAllSidsAsync)} started");
        await RemoveCustomPopupAsync(pluginId, systrayId, notificationId, null, notificationPriority, cancellationToken);
    }

    /// <inheritdoc/>
    public async Task RemoveCustomPopupAsync(Guid pluginId, Guid systrayId, Guid notificationId, string? sid, NotificationPriority notificationPriority, CancellationToken cancellationToken)
    {
        // Removes a popup through the normal add path with the Popup type; unlike the other
        // request methods it writes no lock and unlock trace lines.
        Requires.NotEmpty(systrayId, nameof(systrayId));
        Log.Info($"ISystraySpecificNotificationRequest - {nameof(RemoveCustomPopupAsync)} started");
        cancellationToken.ThrowIfCancellationRequested();

        await _lock.WaitAsync(cancellationToken);
        try
        {
            ThrowIfNotRunning();
            cancellationToken.ThrowIfCancellationRequested();

            RequiresNonEmptyGuid(pluginId, "pluginId");
            // Only parameters and the Popup type are carried; the type tells the receiving systray
            // which kind of item to remove.
            var notification = new NotificationOperation(
                new NotificationParameters(pluginId, notificationId, systrayId, notificationPriority, sid),
                NotificationType.Popup);
            await AddNotificationOperationAsync(notification);

        }
        catch (Exception ex)
        {
            Log.Error(ex, $"ISystraySpecificNotificationRequest - {nameof(RemoveCustomPopupAsync)} failed");
            throw new NotificationPluginException($"ISystraySpecificNotificationRequest - {nameof(RemoveCustomPopupAsync)} failed");
        }
        finally
        {
            _lock.Release();
        }
    }

    /// <summary>
    /// Drops the SID's queue; the operations stay in OperationCache, so the next fetch for that SID
    /// rebuilds the queue through StartSessionAsync and requeues unsent ones.
    /// </summary>
    public void StopSession(string? sid)
    {
        Log.Info($"{nameof(StopSession)} start");

        // Not gated by IsRunning and has no catch, so it runs even while the plugin is not running
        // and any failure reaches the caller unchanged.
        _lock.Wait(CancellationToken);
        Log.Trace($"{nameof(StopSession)} lock");
        try
        {
            Log.Trace($"{nameof(StopSession)}: session for User Sid " + sid + " stopped");
            OperationQueueBySid.RemoveOperationQueue(sid);
        }
        finally
        {
            _lock.Release();
            Log.Trace($"{nameof(StopSession)} unlock");
        }
    }

    /// <summary>
    /// Runs the queued actions and results of every plugin in ResponseCache; it is not gated by
    /// IsRunning, so it can run before the restore has finished.
    /// </summary>
    public async Task DrainResponseCacheAsync()
    {
        Log.Info($"{nameof(DrainResponseCacheAsync)} started");
        await _lock.WaitAsync(CancellationToken);
        Log.Trace($"{nameof(DrainResponseCacheAsync)} lock");
        try
        {
            await ResponseCache.RunQueuesForAllPluginIdsAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{nameof(DrainResponseCacheAsync)} failed");
            throw new NotificationPluginException($"{nameof(DrainResponseCacheAsync)} failed");
        }
        finally
        {
            _lock.Release();
            Log.Trace($"{nameof(DrainResponseCacheAsync)} unlock");
        }
    }

    /// <summary>
    /// Restores both caches from storage once and then marks the plugin running; returns true when
    /// this call did the restore and false when it had already happened.
    /// </summary>
    public async Task<bool> RestoreFromStorageAsyncIfNeeded()
    {
        Log.Info($"{nameof(RestoreFromStorageAsyncIfNeeded)} started");
        await _lock.WaitAsync(CancellationToken);
        Log.Trace($"{nameof(RestoreFromStorageAsyncIfNeeded)} lock");
        try
        {
            // After one successful restore every later call returns false here without touching
            // storage.
            if (!IsFirst)
            {
                return false;
            }
            // A missing storage plugin raises SecureStorageNotInitializedException, which is
            // rethrown as NotificationPluginException; IsRunning is not set, so a later call tries
            // again.
            if (GetStoragePluginFunc() is null)
            {
                throw new SecureStorageNotInitializedException();
            }

            // Operation cache first, then response cache; if either throws, IsRunning stays
            // unchanged and the whole restore can be retried.
            await OperationCache.RestoreFromStorageAsync();
            await ResponseCache.RestoreFromStorageAsync();

            // Set IsRunning to true only after restore is complete.
            IsRunning = true;
            // Raised with event args built without a systray id, unlike
            // AddNotificationOperationAsync, so listeners are notified that restored operations
            // may be waiting.
            InvokeEventAsync(new NewNotificationOperationEventArgs());
            return true;
        }
        catch (Exception ex)
        {
            var message = $"{nameof(RestoreFromStorageAsyncIfNeeded)} failed: " + ex.Message;
            Log.Error(ex, message);
            throw new NotificationPluginException(message);
        }
        finally
        {
            // Clears IsFirst only when IsRunning is true at this point; for example, a first call
            // that fails because storage is missing leaves IsFirst true, and the next call runs
            // the restore again.
            if (IsFirst && IsRunning)
            {
                IsFirst = false;
            }
            _lock.Release();
            Log.Trace($"{nameof(RestoreFromStorageAsyncIfNeeded)} unlock");
        }
    }

    /// <summary>
    /// Throws ArgumentException for Guid.Empty; every caller calls it inside its try, so the caller
    /// of the public method sees NotificationPluginException.
    /// </summary>
    private static void RequiresNonEmptyGuid(Guid guid, string name)
    {
        if (guid == Guid.Empty)
        {
            throw new ArgumentException(name + " should not be empty");
        }
    }

    /// <summary>
    /// Rebuilds a SID's queue from scratch: drop any old queue, create an empty one, purge expired
    /// operations from the cache, then enqueue every unsent operation for that SID; callers hold
    /// _lock.
    /// </summary>
    private async Task StartSessionAsync(string? sid)
    {
        Log.Info($"{nameof(StartSessionAsync)}: started with sid " + sid);

        // Removing first means calling this for a SID that already has a queue replaces it with an
        // empty one instead of adding to the old one.
        OperationQueueBySid.RemoveOperationQueue(sid);
        OperationQueueBySid.AddNewOperationQueue(sid);

        // Purged before reading unsent operations, so expired ones are never put into the new
        // queue.
        await OperationCache.RemoveExpiredNotificationsAsync();

        var operationQueue = OperationQueueBySid.GetOperationQueue(sid);
        // Any operation for this SID that was cached but not yet delivered, including broadcasts
        // added while the user had no queue, is placed into the new queue in the order returned.
        var unsentOperations = OperationCache.GetUnsentOperations(sid);
        foreach (var item in unsentOperations)
        {
            await operationQueue.AddAsync(item);
        }
    }

    /// <summary>
    /// Finds the already-loaded plugins that implement INotificationResponse and hands them to the
    /// started/stopped handler as if they had just started.
    /// </summary>
    private void RequestRequiredPluginTypes()
    {
        Log.Info($"{nameof(RequestRequiredPluginTypes)} started");

        // Request the required plugin types.
        var plugins = Agent.PluginManager.FindPluginsByType(typeof(INotificationResponse), PluginResolution.Loaded).ToList();

        // Pass the results on to the plugin started/stopped event handler's
        // "already started" method for evaluation.
        PluginsStartedStoppedEventHandler.AddAlreadyStartedResponses(plugins);
    }

    /// <summary>
    /// Shared path for every create, update and remove: cache first, then queue, then launch the
    /// systray, then notify listeners; it is only called while _lock is held.
    /// </summary>
    private async Task AddNotificationOperationAsync(INotificationOperation notificationOperation)
    {
        Log.Info($"{nameof(AddNotificationOperationAsync)} started");

        // Cached before queuing so the operation survives even when the target SID has no queue
        // yet; StartSessionAsync later picks it up as unsent.
        await OperationCache.AddAsync(notificationOperation);

        // A null, empty or whitespace SID means every user: the operation is added to each queue
        // that exists now, and users without a queue receive it later from the cache.
        if (string.IsNullOrWhiteSpace(notificationOperation.NotificationParameters.Sid))
        {
            await OperationQueueBySid.AddToAllOperationQueuesAsync(notificationOperation);
        }
        else
        {
            await OperationQueueBySid.AddToOperationQueueBySidAsync(notificationOperation.NotificationParameters.Sid, notificationOperation);
        }
        // Launches the operation's systray for every operation, whether or not any queue received
        // it.
        await SystrayLauncher.LaunchAsync(notificationOperation.NotificationParameters.SystrayId);

        // The event is raised only when at least one SID queue exists; for example, with UserCount
        // 0 no event fires, but the operation is still cached for the first fetch.
        if (OperationQueueBySid.UserCount > 0)
        {
            InvokeEventAsync(new NewNotificationOperationEventArgs(notificationOperation.NotificationParameters.SystrayId));
        }
    }

    /// <summary>
    /// Serves priorities in a fixed order: Critical first, and Info only when no Critical operation
    /// is returned for this SID and systray.
    /// </summary>
    private async Task<INotificationOperation?> GetNextNotificationOperationForSidAsync(string? sid, Guid systrayId)
    {
        Log.Info($"{nameof(GetNextNotificationOperationForSidAsync)} Started, User Sid: {sid} and SystrayId: {systrayId}");

        INotificationOperation? notificationOperation;

        // Critical Notification Start
        notificationOperation = await GetNextPriorityOperationAsync(sid, systrayId, NotificationPriority.Critical);
        if (notificationOperation is not null)
        {
            return notificationOperation;
        }

        // Info Notification Start
        return await GetNextPriorityOperationAsync(sid, systrayId, NotificationPriority.Info);
    }

    /// <summary>
    /// Returns the next operation of one priority for a SID and systray, or null when the user
    /// unsubscribed, nothing is queued, or the queue only yields an expired new operation.
    /// </summary>
    private async Task<INotificationOperation?> GetNextPriorityOperationAsync(string? sid, Guid systrayId, NotificationPriority priority)
    {
        // Checked before the queue is touched, so an unsubscribed user gets null without a queue
        // being created for them.
        if (await IsNotificationsUnSubscribed(sid, systrayId, priority))
        {
            Log.Info($"User Sid: {sid} has unsubscribed for {priority.ToString()} Notifications of systrayId {systrayId}");
            return null;
        }
        // First fetch for a SID, or first fetch after StopSession, creates the queue and fills it
        // from the cache.
        if (!OperationQueueBySid.Contains(sid))
        {
            await StartSessionAsync(sid);
        }

        // The queue filters by systray id and priority, so one client cannot take another
        // systray's operations.
        var notificationOperation = OperationQueueBySid.GetOperationQueue(sid).GetNext(systrayId, priority);

        // One expired new operation triggers a full rebuild, which purges expired entries, then a
        // second GetNext; if that also returns an expired new operation the method gives up and
        // returns null.
        if (notificationOperation is not null && notificationOperation.IsExpiredNewOperation())
        {
            // Getting the notification for same Sid and SystrayId.
            Log.Trace($"{nameof(GetNextNotificationOperationForSidAsync)} expired operation");
            await StartSessionAsync(sid);
            notificationOperation = OperationQueueBySid.GetOperationQueue(sid).GetNext(systrayId, priority);
            if (notificationOperation is not null && notificationOperation.IsExpiredNewOperation())
            {
                return null;
            }
        }

        return notificationOperation;
    }

    /// <summary>
    /// Answers whether the user turned notifications off for this systray and priority: the
    /// notification preference plugin decides first, then the older preference, and otherwise the
    /// answer is false.
    /// </summary>
    private async Task<bool> IsNotificationsUnSubscribed(string? sid, Guid systrayId, NotificationPriority notificationPriority)
    {
        Log?.Trace($"{nameof(IsNotificationsUnSubscribed)} started");

        // Starts as false, so every path that cannot find a preference, including exceptions,
        // treats the user as subscribed.
        var isUnsubscribed = false;
        try
        {
            var notificationPreferencePlugin = GetNotificationPreferencePluginFunc();
            if (notificationPreferencePlugin is null)
            {
                Log?.Error($"{nameof(IsNotificationsUnSubscribed)} failed: NotificationPreference plugin not found");
                // Returns false when the notification preference plugin is missing, without
                // consulting GetLegacyPreferenceValue.
                return isUnsubscribed;
            }
            if (await notificationPreferencePlugin.NotificationPreferenceExistsAsync(sid, systrayId, notificationPriority))
            {
                var value = await notificationPreferencePlugin.GetNotificationPreferenceAsync(sid, systrayId, notificationPriority);
                // A stored true means the user receives these notifications, so it is negated into
                // the unsubscribed answer.
                isUnsubscribed = !value;
                return isUnsubscribed;
            }

            // Consulted only when the notification preference plugin has no entry for this SID,
            // systray and priority.
            var legacyValue = await GetLegacyPreferenceValue(sid, systrayId, notificationPriority);
            if (legacyValue.HasValue)
            {
                isUnsubscribed = !legacyValue.Value;
                return isUnsubscribed;
            }

            Log?.Info($"{nameof(IsNotificationsUnSubscribed)} NotificationPreference does not exist for Systray {systrayId} and priority {notificationPriority}");
            return isUnsubscribed;
        }
        catch (Exception ex)
        {
            // Any failure, including malformed JSON from GetLegacyPreferenceValue, is logged and
            // the method still returns false, so notifications are delivered.
            var message = $"{nameof(IsNotificationsUnSubscribed)} failed: " + ex.Message;
            Log?.Error(ex, message);
        }
        return isUnsubscribed;
    }

    /// <summary>
    /// Reads a user preference stored as JSON and returns its ReceiveNotifications value, or null
    /// when there is no preference plugin, no stored entry, a blank value or a JSON null.
    /// </summary>
    private async Task<bool?> GetLegacyPreferenceValue(string? sid, Guid systrayId, NotificationPriority notificationPriority)
    {
        Log?.Trace($"{nameof(GetLegacyPreferenceValue)} started");
        bool? legacyValue = null;
        var prefPlugin = GetPreferencePluginFunc();

        if (prefPlugin is null)
        {
            Log?.Error($"{nameof(GetLegacyPreferenceValue)} failed:  Preference plugin not found");
            return legacyValue;
        }

        // Fixed key shared by every systray and priority; systrayId and notificationPriority are
        // not used below, so one stored value applies to all of them.
        Guid notificationId = new Guid("{BBCD730C-10AC-4B40-8365-72AC9BE5155D}");
        if (!await prefPlugin.UserPreferenceExistAsync(sid, notificationId))
        {
            return legacyValue;
        }
        var value = await prefPlugin.GetUserPreferenceAsync(sid, notificationId);

        if (string.IsNullOrWhiteSpace(value))
        {
            return legacyValue;
        }

        // Deserialization errors are not caught here; they propagate to
        // IsNotificationsUnSubscribed, which logs them and returns false.
        var notificationPreference = JsonConvert.DeserializeObject<NotificationPreference>(value);
        Log?.Trace($"{nameof(GetLegacyPreferenceValue)} NotificationPreference data deserialized : {notificationPreference}");
        if (notificationPreference is null)
        {
            return legacyValue;
        }
        legacyValue = notificationPreference.ReceiveNotifications;
        return legacyValue;
    }

    /// <summary>
    /// Localizes an operation for the caller's culture when its source type is in
    /// LocaleHelper.LocaleSupportedOperations; null and other types are returned unchanged.
    /// </summary>
    private INotificationOperation? GetLocaleNotificationOperation(INotificationOperation? operation, CultureInfo locale)
    {
        Log.Info($"{nameof(GetLocaleNotificationOperation)} started");

        if (operation is null || !LocaleHelper.LocaleSupportedOperations.Contains(operation.NotificationSourceType))
        {
            return operation;
        }

        // The cast assumes every localizable source type is built as
        // NotificationOperationInternal, as the create methods for parameter and metadata
        // notifications do.
        operation = LocaleHelper.GetLocalizedNotification((NotificationOperationInternal)operation, locale, Log);

        return operation;
    }

    /// <summary>
    /// Throws InvalidOperationException when IsRunning is false; every caller calls it inside its
    /// try, after taking the lock, so the flag is read under the lock.
    /// </summary>
    private void ThrowIfNotRunning()
    {
        Log.Info($"{nameof(ThrowIfNotRunning)} started");

        if (!IsRunning)
        {
            throw new InvalidOperationException($"{nameof(NotificationPlugin)} is not running.");
        }
    }

    /// <summary>
    /// Synchronous despite its name: it starts the handlers through AsyncFireAndForget with the
    /// plugin's token and returns without waiting, so a slow subscriber does not hold _lock.
    /// </summary>
    private void InvokeEventAsync(NewNotificationOperationEventArgs args)
    {
        Log.Info($"{nameof(InvokeEventAsync)} started");

        // Nothing is raised when no handler is attached, because of the null-conditional call.
        NewNotificationOperation?.AsyncFireAndForget(this, args, CancellationToken, Log);
    }

    /// <summary>
    /// Disposes the parameters object, the token source and the lock; it does not cancel the token
    /// or unsubscribe from agent events, which OnStopPlugin does.
    /// </summary>
    public void Dispose()
    {
        Log.Info($"{nameof(Dispose)} started");
        NotificationPluginParameters.Dispose();
        CancellationTokenSource.Dispose();
        Log.Trace($"{nameof(Dispose)} complete");
        _lock.Dispose();
    }

    #region Depricated Methods
    /// <summary>
    /// Overloads without a systray id or priority: each resolves the systray id through
    /// SystrayHelper and forwards with Info priority to the matching method above.
    /// </summary>
    public async Task<Guid> NewNotificationForAllSidsAsync(Guid pluginId, LocaleBodyParameters localeBodyParameters, NotificationDuration notificationDuration, CancellationToken cancellationToken)
    {
        // If the resolved systray id is empty, the forwarded call rejects it with
        // ArgumentException before taking the lock.
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewNotificationForAllSidsAsync(pluginId, systrayId, localeBodyParameters, notificationDuration, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewNotificationAsync(Guid pluginId, LocaleBodyParameters localeBodyParameters, NotificationDuration notificationDuration, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewNotificationAsync(pluginId, systrayId, localeBodyParameters, notificationDuration, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewNotificationWithButtonsForAllSidsAsync(Guid pluginId, LocaleNewNotificationWithButtonsParameters localeNewNotificationWithButtonsParameters, NotificationDuration notificationDuration, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewNotificationWithButtonsForAllSidsAsync(pluginId, systrayId, localeNewNotificationWithButtonsParameters, notificationDuration, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewNotificationWithButtonsAsync(Guid pluginId, LocaleNewNotificationWithButtonsParameters localeNewNotificationWithButtonsParameters, NotificationDuration notificationDuration, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewNotificationWithButtonsAsync(pluginId, systrayId, localeNewNotificationWithButtonsParameters, notificationDuration, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewProgressBarNotificationForAllSidsAsync(Guid pluginId, LocaleNewProgressBarParameters localeNewProgressBarParameters, NotificationDuration notificationDuration, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewProgressBarNotificationForAllSidsAsync(pluginId, systrayId, localeNewProgressBarParameters, notificationDuration, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewProgressBarNotificationAsync(Guid pluginId, LocaleNewProgressBarParameters localeNewProgressBarParameters, NotificationDuration notificationDuration, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewProgressBarNotificationAsync(pluginId, systrayId, localeNewProgressBarParameters, notificationDuration, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewProgressBarNotificationWithButtonsForAllSidsAsync(Guid pluginId, LocaleNewProgressBarWithButtonsParameters localeNewProgressBarWithButtonsParameters, NotificationDuration notificationDuration, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewProgressBarNotificationWithButtonsForAllSidsAsync(pluginId, systrayId, localeNewProgressBarWithButtonsParameters, notificationDuration, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewProgressBarNotificationWithButtonsAsync(Guid pluginId, LocaleNewProgressBarWithButtonsParameters localeNewProgressBarWithButtonsParameters, NotificationDuration notificationDuration, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewProgressBarNotificationWithButtonsAsync(pluginId, systrayId, localeNewProgressBarWithButtonsParameters, notificationDuration, sid, NotificationPriority.Info, cancellationToken);
    }

    /// <summary>
    /// Update overloads resolve the systray id the same way, so the update targets the systray
    /// resolved for the original notification only if the helper resolves the same id again.
    /// </summary>
    public async Task UpdateProgressBarNotificationForAllSidsAsync(Guid pluginId, Guid notificationId, LocaleUpdateProgressBarParameters localeUpdateProgressBarParameters, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateProgressBarNotificationForAllSidsAsync(pluginId, systrayId, notificationId, localeUpdateProgressBarParameters, NotificationPriority.Info, cancellationToken);
    }

    public async Task UpdateProgressBarNotificationAsync(Guid pluginId, Guid notificationId, LocaleUpdateProgressBarParameters localeUpdateProgressBarParameters, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateProgressBarNotificationAsync(pluginId, systrayId, notificationId, localeUpdateProgressBarParameters, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewNotificationFromMetaDataForAllSidsAsync(Guid pluginId, LocaleNewNotificationFromMetaData localeNewNotificationFromMetaData, NotificationDuration notificationDuration, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewNotificationFromMetaDataForAllSidsAsync(pluginId, systrayId, localeNewNotificationFromMetaData, notificationDuration, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewNotificationFromMetaDataAsync(Guid pluginId, LocaleNewNotificationFromMetaData localeNewNotificationFromMetaData, NotificationDuration notificationDuration, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewNotificationFromMetaDataAsync(pluginId, systrayId, localeNewNotificationFromMetaData, notificationDuration, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task UpdateNotificationFromMetaDataForAllSidsAsync(Guid pluginId, Guid notificationId, LocaleUpdateNotificationFromMetaData localeUpdateNotificationFromMetaData, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateNotificationFromMetaDataForAllSidsAsync(pluginId, systrayId, notificationId, localeUpdateNotificationFromMetaData, NotificationPriority.Info, cancellationToken);
    }

    public async Task UpdateNotificationFromMetaDataAsync(Guid pluginId, Guid notificationId, LocaleUpdateNotificationFromMetaData localeUpdateNotificationFromMetaData, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateNotificationFromMetaDataAsync(pluginId, systrayId, notificationId, localeUpdateNotificationFromMetaData, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewCustomNotificationForAllSidsAsync(Guid pluginId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewCustomNotificationForAllSidsAsync(pluginId, systrayId, sysTrayPluginId, customNotification, notificationDuration, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewCustomNotificationAsync(Guid pluginId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewCustomNotificationAsync(pluginId, systrayId, sysTrayPluginId, customNotification, notificationDuration, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task UpdateCustomNotificationForAllSidsAsync(Guid pluginId, Guid notificationId, Guid sysTrayPluginId, string customNotification, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateCustomNotificationForAllSidsAsync(pluginId, systrayId, notificationId, sysTrayPluginId, customNotification, NotificationPriority.Info, cancellationToken);
    }

    public async Task UpdateCustomNotificationAsync(Guid pluginId, Guid notificationId, Guid sysTrayPluginId, string customNotification, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateCustomNotificationAsync(pluginId, systrayId, notificationId, sysTrayPluginId, customNotification, sid, NotificationPriority.Info, cancellationToken);
    }

    /// <summary>
    /// Remove overloads also default to Info priority and the resolved systray id before forwarding
    /// to the remove methods above.
    /// </summary>
    public async Task RemoveNotificationForAllSidsAsync(Guid pluginId, Guid notificationId, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await RemoveNotificationForAllSidsAsync(pluginId, systrayId, notificationId, NotificationPriority.Info, cancellationToken);
    }

    public async Task RemoveNotificationAsync(Guid pluginId, Guid notificationId, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await RemoveNotificationAsync(pluginId, systrayId, notificationId, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewCustomPopupForAllSidsAsync(Guid pluginId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewCustomPopupForAllSidsAsync(pluginId, systrayId, sysTrayPluginId, customNotification, notificationDuration, NotificationPriority.Info, cancellationToken);
    }

    public async Task<Guid> NewCustomPopupAsync(Guid pluginId, Guid sysTrayPluginId, string customNotification, NotificationDuration notificationDuration, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        return await NewCustomPopupAsync(pluginId, systrayId, sysTrayPluginId, customNotification, notificationDuration, sid, NotificationPriority.Info, cancellationToken);
    }

    public async Task UpdateCustomPopupForAllSidsAsync(Guid pluginId, Guid notificationId, Guid sysTrayPluginId, string customNotification, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateCustomPopupForAllSidsAsync(pluginId, systrayId, notificationId, sysTrayPluginId, customNotification, NotificationPriority.Info, cancellationToken);
    }

    public async Task UpdateCustomPopupAsync(Guid pluginId, Guid notificationId, Guid sysTrayPluginId, string customNotification, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await UpdateCustomPopupAsync(pluginId, systrayId, notificationId, sysTrayPluginId, customNotification, sid, NotificationPriority.Info, cancellationToken);
    }

    /// <summary>
    /// Last of these overloads: it resolves the systray id and forwards the popup removal for every
    /// SID with Info priority.
    /// </summary>
    public async Task RemoveCustomPopupForAllSidsAsync(Guid pluginId, Guid notificationId, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await RemoveCustomPopupForAllSidsAsync(pluginId, systrayId, notificationId, NotificationPriority.Info, cancellationToken);
    }

    public async Task RemoveCustomPopupAsync(Guid pluginId, Guid notificationId, string? sid, CancellationToken cancellationToken)
    {
        var systrayId = await SystrayHelper.GetSystrayIdAsync(GetNotificationProtocolUriPluginFunc);
        await RemoveCustomPopupAsync(pluginId, systrayId, notificationId, sid, NotificationPriority.Info, cancellationToken);
    }

    #endregion
}
