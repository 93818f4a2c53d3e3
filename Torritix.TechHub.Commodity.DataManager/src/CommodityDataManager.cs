/*
 * A plugin data manager that becomes ready only after its base data manager reports Initialized.
 * Once that happens, it registers a fixed list of client applications and then signals readiness.
 * The constructor starts a background task that both subscribes to the base notification and
 * checks the base state directly. Both paths funnel into OnBaseInitialized, which a one-shot flag
 * limits to a single run. Readiness is tracked by an InitializationNotificationSupport helper over
 * two boolean conditions, and its notifications are re-raised on this class's own event.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Commodity;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.DataManager;

/// <summary>
///     Data manager for Commodity data
/// </summary>
[PublishedInterface(typeof(IDataManager))]
[DtpPlugin("{a9071903-ac2d-4051-9a8f-9e213a3dce96}", Name, Description)]
[DtpPublisher]
[PluginRequires(Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Version = "3.5.13.8973",
    AllowDynamicResolving = false)]
public sealed class CommodityDataManager : BaseDataManager, IDataManager
{
    private const string Name = "Commodity Data Manager Plugin";
    private const string LogId = "CdtDataManager";
    private const string Description = "Provides access to Commodity data";

    /// <summary>
    /// Read by the first readiness condition lambda and set in OnBaseInitialized.
    /// </summary>
    private bool _baseInitialized;

    /// <summary>
    /// Used as 0 or 1 with Interlocked.Exchange so that the base event and the direct state check
    /// cannot both run the registration.
    /// </summary>
    private int _baseHandled;

    private bool _disposed;
    /// <summary>
    /// Becomes true only after the known applications were added without an exception.
    /// </summary>
    private bool _initialized;

    private readonly InitializationNotificationSupport _notificationSupport;

    protected override string SubAgentKey => 
        "HKEY_LOCAL_MACHINE\\SOFTWARE\\TORRITIX\\DTP.Commodity.SubAgent";

    /// <summary>
    /// Holds the shared ApplicationContracts list plus one extra entry, all passed to
    /// AddKnownAppsAsync once the base is ready.
    /// </summary>
    private readonly List<ClientApplication> _knownApplications =
    [
        .. ApplicationContracts.KnownApplications,
        new ClientApplication(new ClientAppId("{675f1370-b7ce-4113-8d6e-a128ee3bb74b}"),
            "SampleSubAgent")
    ];

    /// <summary>
    ///     Initializes a new instance of the <see cref="CommodityDataManager" /> class
    /// </summary>
    /// <param name="agent">The agent interface</param>
    public CommodityDataManager(IAgent agent) : base(LogId, SupportFlags.RetentionPolicySupport, "Commodity")
    {
        // InitializationConditionsMet is checked only after both flags are set in
        // OnBaseInitialized.
        _notificationSupport = new InitializationNotificationSupport(this, _log, conditions:
        [
            new InitializationNotificationCondition("BaseDataManager initialized", () => _baseInitialized),
            new InitializationNotificationCondition("Initialized", () => _initialized)
        ]);

        // Re-raises the helper's state changes on this class's public event, so subscribers see
        // the combined readiness rather than the base state.
        _notificationSupport.InitializationStateNotification += (s, e) =>
        {
            InitializationStateNotification.SafeInvoke(s, e);
        };

        // The base check runs off the constructor thread; if the base is already initialized no
        // event will come, so the handler is attached first and the state is read afterwards.
        _ = Task.Run(async () =>
        {
            base.InitializationStateNotification += (s, e) =>
            {
                OnBaseInitialized(e.CurrentState);
            };
            if (await base.GetCurrentInitializationStateAsync() == InitializationState.Initialized)
                OnBaseInitialized(InitializationState.Initialized);
        });
    }

    public AgentPluginInfo GetAgentPluginInfo()
    {
        return new AgentPluginInfo
        {
            PluginName = Name,
            PluginGuid = Common.PluginInformation.Commodity.DataManager.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };
    }

    public void OnStartPlugin()
    {
        _log.Trace("OnStartPlugin: Starting...");
        // The Disposable runs its action when the using block ends, so "Started" is logged right
        // after "Starting...".
        using (new Disposable(() => _log.Trace("OnStartPlugin: Started"), _log))
        {
        }
    }

    public void OnStopPlugin()
    {
        _log.Trace("OnStopPlugin: Stopping...");
        using (new Disposable(() => _log.Trace("OnStopPlugin: Stopped"), _log))
        {
        }
    }

    /// <summary>
    /// The base disposal runs on every call, while the _disposed guard only covers the token
    /// cleanup below.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (_disposed)
            return;

        if (disposing)
        {
            // Cancelling first lets a blocked Wait in OnBaseInitialized end with an
            // OperationCanceledException, which its catch logs.
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
        }

        _disposed = true;
    }

    private void OnBaseInitialized(InitializationState state)
    {
        if (state != InitializationState.Initialized) return;
        // Exchange returns the previous value, so only the first caller sees 0 and continues, and
        // any later call returns here.
        if (Interlocked.Exchange(ref _baseHandled, 1) == 1) return;

        // Always true here, because non-Initialized states returned above.
        _baseInitialized = state == InitializationState.Initialized;
        try
        {
            // Blocks the background thread until registration completes. If it throws or is
            // cancelled, _initialized stays false and readiness is never signalled.
            AddKnownAppsAsync(_knownApplications, _tokenSource.Token).Wait(_tokenSource.Token);
            _initialized = true;
            if (_notificationSupport.InitializationConditionsMet())
                _notificationSupport.SignalInitialization();
        }
        catch (Exception e)
        {
            _log.Error("An exception occurred while initializing CommodityDataManager").Debug(e);
        }
    }

    #region IDataManager

    public event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

    /// <summary>
    /// Returns the helper's combined state, not the base class state.
    /// </summary>
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        return await _notificationSupport.GetCurrentInitializationStateAsync();
    }

    protected override async Task PeriodicCleanupAsync(CancellationToken ct)
    {
        using IDisposable _ = DebugEx.TraceEntryAndExit();
        // No data is purged here, since the retention duration is zero. Cleanup only honours
        // cancellation, and Yield makes the method truly asynchronous.
        ct.ThrowIfCancellationRequested();
        await Task.Yield();
    }

    public async ValueTask<TimeSpan> GetRetentionDurationAsync()
    {
        return await ValueTask.FromResult(TimeSpan.Zero);
    }

    protected override async Task OnInitializationCompleteAsync(CancellationToken ct)
    {
        // Completion waits until the helper reports it has started.
        await _notificationSupport.WaitUntilStartedAsync(ct).ConfigureAwait(false);
    }

    #endregion //IDataManager

}
