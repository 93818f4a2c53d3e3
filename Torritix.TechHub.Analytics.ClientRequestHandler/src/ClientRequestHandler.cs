using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;
using Exception = System.Exception;
using IAlertManager = Torritix.TechHub.Analytics.Interfaces.IAlertManager;

namespace Torritix.TechHub.Analytics;

/// <summary>
/// Handle client requests that are sent from NLM
/// </summary>
[DtpPlugin("{e42712de-b325-4513-961f-46d454d00e43}", Name, Description)]
[DtpPublisher]
[PluginRequires(Id = "{7655467a-8988-4e0b-879a-db79ca2d6c4a}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
[PluginRequires(Id = "{c7be32e6-670a-4e0d-8752-c895859bbe0b}", Version = "3.5.13.8973", AllowDynamicResolving = false)]
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[PublishedInterface(typeof(IClientRequestHandler))]
[DependencyKnownTypes(typeof(IAnalysisManager), typeof(IAlertManager), typeof(IDataManager), typeof(ISecureFileStorePlugin))]
public partial class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IClientRequestHandler, IAgentPlugin
{
    private const string Name = "Analytics Client Request Handler Plugin";
    private bool _baseInitialized;
    private const string LogId = "Analysis_CRH";

    private const string Description = "Server-side client SDK for client registration, unregistration and other operations related to Analytics datatypes";
    private readonly IAnalysisManager _analysisManager;
    private readonly IAlertManager _alertManager;
    private readonly InitializationNotificationSupport _notificationSupport;
    private ConfigurationProfileRequestHandlerHelper _configurationProfiles;

    /// <summary>
    /// Constructor called by DTP..
    /// </summary>
    /// <param name="agent">IAgent parameter</param>
    public ClientRequestHandler(IAgent agent)
        : this(agent, DtpLog.Create(LogId), PluginProxy.Create<IAnalysisManager>(agent, DtpLog.Create(LogId)), PluginProxy.Create<IAlertManager>(agent, DtpLog.Create(LogId)))
    {
    }

    /// <summary>
    /// This variant constructor when used will receive logId argument.
    /// </summary>
    /// <param name="agent">IAgent argument</param>
    /// <param name="logId">logId argument</param>
    /// <param name="analysisManager">the analysis manager</param>
    /// <param name="alertManager">the alert manager</param>
    private ClientRequestHandler(IAgent agent, IDtpLog logId, IAnalysisManager analysisManager, IAlertManager alertManager)
        : this(agent, analysisManager, alertManager)
    {
    }

    /// <summary>
    /// This variant constructor receives the analysis and alert managers.
    /// </summary>
    /// <param name="agent">IAgent argument</param>
    /// <param name="analysisManager">the analysis manager</param>
    /// <param name="alertManager">the alert manager</param>
    public ClientRequestHandler(IAgent agent, IAnalysisManager analysisManager, IAlertManager alertManager)
        : base(LogId)
    {
        _analysisManager = analysisManager;
        _alertManager = alertManager;


        // Every condition must hold before WaitForStartAsync callers are released. The first two
        // are true once the managers are non-null; the other two turn true only after the
        // background task below finishes.
        _notificationSupport = new InitializationNotificationSupport(this, _log,
            [
                // these first two are in a success state if the object is no longer null
                new InitializationNotificationCondition("AnalysisManager is ready", () => _analysisManager != null),
                new InitializationNotificationCondition("AlertManager is ready", () => _alertManager != null),
                new InitializationNotificationCondition("Base class initialized", () => _baseInitialized),
                // the condition is satisfied if the _configurationProfiles field has been set in the background task
               new InitializationNotificationCondition("ConfigurationProfiles is set", () => _configurationProfiles != null)
            ]);

        // Readiness changes are forwarded to this plugin's own InitializationStateNotification
        // subscribers. SafeInvoke handles the case where nobody is subscribed.
        _notificationSupport.InitializationStateNotification += (s, e) =>
        {
            InitializationStateNotification.SafeInvoke(s, e);
        };

        // The analysis manager is not necessarily available now. It might need to perform some initialization first.
        Task.Run(async () =>
        {
            // Once the base class is initialized (its data manager is there), OnBaseInitialized
            // creates the configuration profiles from it and sets the flag. Until then the
            // "ConfigurationProfiles is set" and "Base class initialized" conditions keep every
            // public method waiting.
            base.InitializationStateNotification += OnBaseInitializedState;
            if (await base.GetCurrentInitializationStateAsync().ConfigureAwait(false) == InitializationState.Initialized)
            {
                OnBaseInitialized(InitializationState.Initialized);
            }

            _log.Trace($"Subscribed to the base class initialization. initialized: {_baseInitialized}");
        });

        // These are attached after the background task is started, so base initialization may run
        // before the handlers are hooked up.
        AppRegistered += OnAppRegistered;
        AppUnregistered += OnAppUnregistered;
    }

    /// <summary>
    /// Called by the TH agent when plugins are being enumerated.
    /// </summary>
    /// <returns>a description of this type</returns>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        // Reports the same Name and Description constants used in the DtpPlugin attribute.
        return new AgentPluginInfo
        {
            PluginName = Name,
            PluginGuid = PluginInformation.Analytics.ClientRequestHandler.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };
    }

    /// <summary>
    /// Called when the TH agent starts the plugin.
    /// </summary>
    public void OnStartPlugin()
    {
        _log.Trace("Starting ClientRequestHandler...");
        // The Disposable runs its trace action when the empty using block exits, so "Started" is
        // logged immediately after "Starting".
        using (new Torritix.TechHub.Sdk.Common.Disposable(() => _log.Trace("Started ClientRequestHandler."), _log))
        {
        }
    }

    /// <summary>
    /// Called when the TH agent stops the plugin.
    /// </summary>
    public void OnStopPlugin()
    {
        _log.Trace("Stopping ClientRequestHandler...");
        // Cancelling the shared source stops any work whose token was linked to it through
        // LinkToken. Setting the field to null makes a repeated stop call skip both steps.
        using (new Torritix.TechHub.Sdk.Common.Disposable(() => _log.Trace("Stopped ClientRequestHandler."), _log))
        {
            // If this is requested that means some consumer of this CRH has requested TH to uninstall.
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
        }
    }

    /// <summary>
    /// Run a custom analysis on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the analysis.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested analysis.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested analysis.
    /// </param>
    /// <param name="fromTime">
    /// Inclusive Starting point of the duration being requested.
    /// </param>
    /// <param name="toTime">
    /// Exclusive Ending point of the duration being requested.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IAsyncEnumerable of IAnalysisDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RunCustomAnalysisAsync(ClientAppId clientAppId,
                                                                       DatatypeId datatypeId,
                                                                       ItemId itemId,
                                                                       DateTimeOffset fromTime,
                                                                       DateTimeOffset toTime,
                                                                       [EnumeratorCancellation] CancellationToken ct)
    {
        // This is an async iterator, so the wait happens on the first MoveNextAsync, not when the
        // method is called. An enumerable obtained early still blocks until the plugin is ready.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        // Cancellation comes from the enumerator's token via EnumeratorCancellation. Client
        // registration and time range are not checked here; any validation is left to the analysis
        // manager.
        var data = _analysisManager.RunCustomAnalysisAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct);
        foreach (var item in await data.ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Run daily analysis on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the analysis.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested analysis.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested analysis.
    /// </param>
    /// <param name="date">
    /// The date of the analysis being requested.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IAsyncEnumerable of IAnalysisDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RunDailyAnalysisAsync(ClientAppId clientAppId,
                                                                      DatatypeId datatypeId,
                                                                      ItemId itemId,
                                                                      DateTimeOffset date,
                                                                      [EnumeratorCancellation] CancellationToken ct)
    {
        // The wait is deferred to the first MoveNextAsync, as in RunCustomAnalysisAsync.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        var data = _analysisManager.RunDailyAnalysisAsync(clientAppId, datatypeId, itemId, date.ToDateOnly(), ct);
        foreach (var item in await data.ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Run weekly analysis on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the analysis.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested analysis.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested analysis.
    /// </param>
    /// <param name="firstDayOfWeek">
    /// The first day of the week being requested.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IAsyncEnumerable of IAnalysisDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RunWeeklyAnalysisAsync(ClientAppId clientAppId,
                                                                       DatatypeId datatypeId,
                                                                       ItemId itemId,
                                                                       DateTimeOffset firstDayOfWeek,
                                                                       [EnumeratorCancellation] CancellationToken ct)
    {
        // The wait is deferred to the first MoveNextAsync, as in RunCustomAnalysisAsync.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        var data = _analysisManager.RunWeeklyAnalysisAsync(clientAppId, datatypeId, itemId, firstDayOfWeek.ToDateOnly(), ct);
        foreach (var item in await data.ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Run monthly analysis on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the analysis.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested analysis.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested analysis.
    /// </param>
    /// <param name="monthAndYear">
    /// The month and year of the month being requested.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IAsyncEnumerable of IAnalysisDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async IAsyncEnumerable<IAnalysisDatatypeItem> RunMonthlyAnalysisAsync(ClientAppId clientAppId,
                                                                        DatatypeId datatypeId,
                                                                        ItemId itemId,
                                                                        DateTimeOffset monthAndYear,
                                                                        [EnumeratorCancellation] CancellationToken ct)
    {
        // The wait is deferred to the first MoveNextAsync, as in RunCustomAnalysisAsync.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        var data = _analysisManager.RunMonthlyAnalysisAsync(clientAppId, datatypeId, itemId, monthAndYear.ToDateOnly(), ct);
        foreach (var item in await data.ConfigureAwait(false))
        {
            yield return item;
        }
    }

    /// <summary>
    /// Retrieve Analysis datatype metadata.
    /// </summary>
    /// <param name="datatypeId">
    /// The datatypeId that identifies the metadata of interest.
    /// </param>
    /// <param name="cancellationToken">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IAnalysisDatatypeMetadata instance.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="cancellationToken"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async ValueTask<IAnalysisDatatypeMetadata> GetAnalysisDatatypeMetadataAsync(DatatypeId datatypeId,
                                                                              CancellationToken cancellationToken)
    {
        // Metadata lookups only wait for readiness; they perform no client registration check.
        await _notificationSupport.WaitForStartAsync(cancellationToken);
        return await _analysisManager.GetDatatypeMetadataAsync(datatypeId, cancellationToken);
    }

    /// <summary>
    /// Retrieve metadata for all avaliable Analysis datatypes.
    /// </summary>
    /// <param name="cancellationToken">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAnalysisDatatypeMetadata instances.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="cancellationToken"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async ValueTask<IEnumerable<IAnalysisDatatypeMetadata>> GetAllAnalysisDatatypeMetadataAsync(CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken);
        return await _analysisManager.GetAllDatatypeMetadataAsync(cancellationToken);
    }

    /// <summary>
    /// Retrieve analysis datatype metadata by commodity.
    /// </summary>
    /// <param name="commodityType">
    /// The commodity type that identifies the metadata of interest.
    /// </param>
    /// <param name="cancellationToken">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAnalysisDatatypeMetadata instances that match the provided commodity type.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="cancellationToken"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async ValueTask<IEnumerable<IAnalysisDatatypeMetadata>> GetAnalysisDatatypeMetadataByCommodityAsync(CommodityType commodityType,
                                                                                              CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken);
        return await _analysisManager.GetDatatypeMetadataByCommodityAsync(commodityType, cancellationToken);
    }

    /// <summary>
    /// Retrieve Alert datatype metadata.
    /// </summary>
    /// <param name="datatypeId">
    /// The datatypeId that identifies the metadata of interest.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IAlertDatatypeMetadata instance.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async ValueTask<IAlertDatatypeMetadata> GetAlertDatatypeMetadataAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return await _alertManager.GetDatatypeMetadataAsync(datatypeId, ct);
    }

    /// <summary>
    /// Retrieve metadata for all available Alert datatypes.
    /// </summary>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAlertDatatypeMetadata instances.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async ValueTask<IEnumerable<IAlertDatatypeMetadata>> GetAllAlertDatatypeMetadataAsync(CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return await _alertManager.GetAllDatatypeMetadataAsync(ct);
    }

    /// <summary>
    /// Retrieve an enumeration of Alert datatype metadata for the specified commodity type.
    /// </summary>
    /// <param name="commodityType">
    /// The commodity type that identifies the desired metadata.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAlertDatatypeMetadata instances that match the provided commodity type.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async ValueTask<IEnumerable<IAlertDatatypeMetadata>> GetAlertDatatypeMetadataByCommodityAsync(CommodityType commodityType, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return await _alertManager.GetDatatypeMetadataByCommodityAsync(commodityType, ct);
    }

    /// <summary>
    /// Run a custom Alert on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the Alert.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested Alert.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested Alert.
    /// </param>
    /// <param name="fromTime">
    /// Inclusive Starting point for the Alert search.
    /// </param>
    /// <param name="toTime">
    /// Exclusive Ending point for the Alert search.
    /// </param>
    /// <param name="parameters">Custom parameter values provided by the client app.</param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAlertDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async Task<IEnumerable<IAlertDatatypeItem>> RunCustomAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAlertParameters parameters, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        // The registration check comes before time validation, so an unregistered client is
        // rejected whatever range it sends.
        await base.ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
        // fromTime is inclusive and toTime is exclusive, as documented above; the range is checked
        // before the alert manager is called.
        ValidateTimeParameters(fromTime, toTime);
        var items = await _alertManager.RunCustomAlertAsync(clientAppId, datatypeId, itemId, fromTime, toTime, parameters, ct);
        // The manager's result is passed through ResultFilter before it is returned to the client.
        return ResultFilter(items);
    }

    /// <summary>
    /// Run a default Alert on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the Alert.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested Alert.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested Alert.
    /// </param>
    /// <param name="fromTime">
    /// Inclusive Starting point for the Alert search.
    /// </param>
    /// <param name="toTime">
    /// Exclusive Ending point for the Alert search.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAlertDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async Task<IEnumerable<IAlertDatatypeItem>> RunDefaultAlertAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
    {
        // Same order as RunCustomAlertAsync: wait for readiness, check registration, validate the
        // range, run, filter.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await base.ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
        ValidateTimeParameters(fromTime, toTime);
        var items = await _alertManager.RunDefaultAlertAsync(clientAppId, datatypeId, itemId, fromTime, toTime, ct);
        return ResultFilter(items);
    }

    /// <summary>
    /// Run a custom daily Alert on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the Alert.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested Alert.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested Alert.
    /// </param>
    /// <param name="alertDate">
    /// Alert date to be evaluated for anomaly detection.
    /// </param>
    /// <param name="parameters">Custom parameter values to evaluate for current day anomaly detection.</param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAlertDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async Task<IEnumerable<IAlertDatatypeItem>> RunCustomDailyAlertAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset alertDate,
        IAlertParameters parameters,
        CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await base.ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
        // ToDateOnly discards the time of day and offset. For example, 2024-03-05T23:30+02:00 is
        // evaluated as 2024-03-05, and no range check is made.
        var items = await _alertManager.RunCustomDailyAlertAsync(clientAppId, datatypeId, itemId, alertDate.ToDateOnly(), parameters, ct);
        return ResultFilter(items);
    }


    /// <summary>
    /// Run a default daily Alert on the data.
    /// </summary>
    /// <param name="clientAppId">
    /// This is the identifier for the ClientApp that is requesting the Alert.
    /// </param>
    /// <param name="datatypeId">
    /// The datatype for the requested Alert.
    /// </param>
    /// <param name="itemId">
    /// The item for the requested Alert.
    /// </param>
    /// <param name="alertDate">
    /// Alert date to be evaluated for anomaly detection.
    /// </param>
    /// <param name="ct">
    /// Allows for canceling the asynchronous work.
    /// </param>
    /// <returns>
    /// An IEnumerable of IAlertDatatypeItems resulting from the request.
    /// </returns>
    /// <exception cref="OperationCanceledException">
    /// Can be raised by the returned enumerable if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised by the returned enumerable if the provided parameters are invalid or if some other processing error occurs.
    /// </exception>
    public async Task<IEnumerable<IAlertDatatypeItem>> RunDefaultDailyAlertAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset alertDate,
        CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        await base.ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
        // Only the calendar date of alertDate is used, as in RunCustomDailyAlertAsync.
        var items = await _alertManager.RunDefaultDailyAlertAsync(clientAppId, datatypeId, itemId, alertDate.ToDateOnly(), ct);
        return ResultFilter(items);
    }

    /// <summary>
    /// Register for future custom Alert evaluation requests.
    /// <remarks>
    /// Registration entries are cleared on agent startup, not upon plugin uninstallation. This means that the plugin for
    /// this clientAppId can be uninstalled and then reinstalled and the same CustomAlertRequestId will be returned in subsequent
    /// calls to this method.
    /// </remarks>
    /// </summary>
    /// <param name="clientAppId">Client app Id</param>
    /// <param name="datatypeId">Datatype Id</param>
    /// <param name="itemId">Item Id</param>
    /// <param name="parameters">Parameter values provided by client app</param>
    /// <param name="requestDuration">Time interval for which Alerts should be evaluated starting from current time.
    /// This should be the time after which client will unregister and stop sending requests.
    /// <remarks>
    /// This duration must be a whole number of days.
    /// </remarks>
    /// </param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Generated request Id from triage plugin</returns>
    /// <exception cref="OperationCanceledException">
    ///  Can be raised by the asynchronous task if cancellation is requested via <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException"></exception>
    public async Task<CustomAlertRequestId> RegisterCustomAlertRequestAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        IAlertParameters parameters,
        TimeSpan requestDuration,
        CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        // The duration is validated before the token is linked or the registration is checked, so
        // a malformed duration fails without any other work being done.
        RequestDurationValidationHelper.Validate(requestDuration); // Validating the requestDuration
        try
        {
            // Linking to the plugin's token source means stopping the plugin also cancels this
            // registration.
            using var clts = _tokenSource.LinkToken(ct);
            await base.ValidateClientRegisteredAsync(clientAppId, clts.Token).ConfigureAwait(false);

            var requestData = new CustomAlertRequestData(clientAppId, datatypeId, itemId, parameters, requestDuration, AlertParameterType.CustomParameters);
            // The request is logged as indented JSON, so everything inside the parameters appears
            // in the trace log.
            _log.Trace("RegisterCustomAlertRequestAsync: Request Details:\n " +
                       $"{JsonConvert.SerializeObject(requestData, Formatting.Indented)}");
            return await _alertManager.RegisterCustomAlertRequestAsync(requestData, clts.Token);
        }
        catch (Exception e)
        {
            // Every failure, including validation and cancellation, is rethrown through WrapAndLog
            // with the datatype and client in the context message.
            throw e.WrapAndLog($"{nameof(RegisterCustomAlertRequestAsync)} registering custom alert request for {datatypeId} by client {clientAppId}",
                _log, "Custom alert request registration");
        }
    }

    /// <summary>
    /// Cancels a custom Alert evaluation request for a given client app and data type combination.
    /// </summary>
    /// <param name="clientAppId">Client app Id</param>
    /// <param name="datatypeId">Datatype Id</param>
    /// <param name="itemId">Item Id</param>
    /// <param name="ct">Cancellation token</param>
    /// <exception cref="OperationCanceledException">
    ///  Can be raised by the <paramref name="ct"/>
    /// </exception>
    /// <exception cref="TechHubException">
    /// </exception>
    /// <returns>Asynchronous task</returns>
    public async Task CancelCustomAlertRequestAsync(ClientAppId clientAppId,
                                                                   DatatypeId datatypeId,
                                                                   ItemId itemId,
                                                                   CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        // The linked token makes this call cancel when either the caller's token fires or the
        // plugin stops.
        using var clts = LinkToken(ct);
        await ValidateClientRegisteredAsync(clientAppId, clts.Token).ConfigureAwait(false);
        await _alertManager.CancelCustomAlertRequestAsync(clientAppId, datatypeId, itemId, clts.Token);
    }

    /// <summary>
    /// Retrieves a collection of current outstanding requests that are managed by the Alert Manager.
    /// </summary>
    /// <param name="clientAppId">clientApp Id</param>
    /// <param name="datatypeId">datatype Id</param>
    /// <param name="itemId">item Id</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>The data of each outstanding request.</returns>
    /// <exception cref="OperationCanceledException">
    ///  Can be raised by the <paramref name="ct"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// </exception>
    public async IAsyncEnumerable<CustomAlertRequestData> RetrieveCustomAlertRequestsAsync(ClientAppId clientAppId,
                                                                                  DatatypeId datatypeId,
                                                                                  ItemId itemId,
        [EnumeratorCancellation] CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        // A default clientAppId skips the registration check and is still passed on to the alert
        // manager. This allows a query that is not tied to one client.
        if (clientAppId != default)
        {
            using var clts = LinkToken(ct);
            await ValidateClientRegisteredAsync(clientAppId, clts.Token);
        }

        // The data manager that stores the requests is given the caller's ct rather than the
        // linked token, so stopping the plugin does not cancel this fetch. The results are yielded
        // one by one after all of them have arrived.
        var requests = await DataManager.RetrieveCustomAlertRequestsAsync(clientAppId, datatypeId, itemId, ct).ToListAsync(ct);
        foreach (var request in requests)
        {
            yield return request;
        }
    }

    /// <summary>
    /// Subscribes for an alert defined by the clientAppId, datatypeId, and itemId as well as optional alert parameters.
    /// </summary>
    /// <param name="clientAppId">AppId of the requesting client</param>
    /// <param name="alertSubscription">Argument containing information about the alert for which to subscribe.</param>
    /// <param name="observer">
    ///     Observer to which notifications should be sent when h a new alert is available.
    /// </param>
    /// <param name="ct">Cancellation token for the asynchronous operation.</param>
    /// <exception cref="TechHubException">
    /// Raised if the request fails for any reason.
    /// </exception>
    /// <exception cref="OperationCanceledException">
    /// Indicates the provided or internal cancellation token has requested cancellation.
    /// </exception>
    public async Task SubscribeForAlertsAsync(ClientAppId clientAppId,
                                        AlertSubscription alertSubscription,
                                        IObserver<IAlertDatatypeItem> observer, CancellationToken ct)
    {
        // The returned source supplies the token used from here on, so the caller's ct is replaced
        // for the rest of the method.
        using var cts = await PublicMethodCommonInitialCode(clientAppId, ct).ConfigureAwait(false);
        ct = cts.Token;
        // Null parameters, or parameters whose hash code is 0, route to a default alert
        // subscription. Any other hash routes to a custom one that carries the parameters.
        if (alertSubscription.Parameters?.GetHashCode() is 0 or null)
        {
            await _alertManager.SubscribeForDefaultAlertsAsync(clientAppId, alertSubscription.DatatypeId, alertSubscription.ItemId, observer, alertSubscription.Duration, ct).ConfigureAwait(false);
        }
        else
        {
            await _alertManager.SubscribeForCustomAlertsAsync(clientAppId, alertSubscription.DatatypeId, alertSubscription.ItemId,
                                                await ParametersOfAsync(alertSubscription, ct).ConfigureAwait(false),
                                                observer, alertSubscription.Duration, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Unsubscribe from alerts for a set of presviously requested datatype/item/parameters tuples.
    /// </summary>
    /// <param name="clientAppId">Provide the client AppId</param>
    /// <param name="alertSubscriptions">A sequence of one or more alert subscriptions for which to unsubscribe.</param>
    /// <param name="ct">Allows for canceling the asynchronous work.</param>
    /// <returns>Asynchronous task</returns>
    /// <exception cref="OperationCanceledException">
    /// Raised if cancellation is requested via the provided <see cref="CancellationToken"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised if an unrecoverable error occurs.
    /// </exception>
    /// <exception cref="AlertSubscriptionAggregateException">
    /// Raised if one or more failures occur while attempting to unsubscribe from the the provided alert subscriptions.
    /// Note that it is possible that unsubscription from some of the provided alert subscriptions may succeed while
    /// other subscriptions fail.
    /// </exception>
    public async Task UnsubscribeForAlertsAsync(ClientAppId clientAppId, ISet<AlertSubscription> alertSubscriptions, CancellationToken ct)
    {
        // The common initial code runs once for the whole set, not once per subscription.
        using var cts = await PublicMethodCommonInitialCode(clientAppId, ct).ConfigureAwait(false);
        ct = cts.Token;
        var raisedExceptions = new List<AlertSubscriptionException>();
        // Each subscription is attempted even after an earlier one fails, so a single failure does
        // not leave the rest subscribed. An empty set does nothing and throws nothing.
        foreach (var alertSubscription in alertSubscriptions)
        {
            try
            {
                _log.Info($"Unsubscribing from alert for " +
                          $"ClientAppId({clientAppId}) DatatypeId({alertSubscription.DatatypeId}) ItemId({alertSubscription.ItemId})");
                await _alertManager.UnsubscribeFromAlertsAsync(clientAppId, alertSubscription.DatatypeId,
                                                               alertSubscription.ItemId, await ParametersOfAsync(alertSubscription, ct).ConfigureAwait(false),
                                                               ct).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                var message = $"Failed to unsubscribe from alert for {clientAppId} {alertSubscription.DatatypeId} {alertSubscription.ItemId}";
                _log.Error(ex, message);
                // The failing subscription is kept with its exception, so the caller can see which
                // ones were not removed.
                raisedExceptions.Add(new AlertSubscriptionException(message, alertSubscription, ex));
            }
        }

        // This throws only after every subscription has been tried. The successful removals are
        // not rolled back.
        if (raisedExceptions.Count > 0)
        {
            const string message = "Cannot unsubscribe from all the alerts";
            _log.Error(message);
            throw new AlertSubscriptionAggregateException(message, raisedExceptions);
        }
    }

    /// <summary>
    /// Subscribes for default alerts for the specified clientAppId, datatypeId, and itemId.
    /// </summary>
    /// <param name="clientAppId">AppId of the requesting client</param>
    /// <param name="datatypeId">Datatype Id</param>
    /// <param name="itemId">Item Id</param>
    /// <param name="observer">
    /// Observer to which notifications should be sent when h a new alert is available.
    /// </param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Asynchronous task</returns>
    /// <exception cref="OperationCanceledException">
    /// Raised if cancellation is requested via the provided <see cref="CancellationToken"/>.
    /// </exception>
    /// <exception cref="TechHubException">
    /// Raised if an unrecoverable error occurs.
    /// </exception>
    public async Task SubscribeForDefaultAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
                                                     IObserver<IAlertDatatypeItem> observer, CancellationToken ct)
    {
        using var cts = await PublicMethodCommonInitialCode(clientAppId, ct).ConfigureAwait(false);
        ct = cts.Token;
        // An infinite duration means the subscription stays until it is explicitly unsubscribed.
        await _alertManager.SubscribeForDefaultAlertsAsync(clientAppId, datatypeId, itemId, observer, Timeout.InfiniteTimeSpan, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Subscribes for custom alerts base on the specified conditions (clientAppId, datatypeId, itemId, and parameters).
    /// </summary>
    /// <param name="clientAppId">AppId of the requesting client</param>
    /// <param name="datatypeId">Datatype Id</param>
    /// <param name="itemId">Item Id</param>
    /// <param name="parameters">Parameter values provided by client app</param>
    /// <param name="observer">
    /// Observer to which notifications should be sent when h a new alert is available.
    /// </param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Asynchronous task</returns>
    public async Task SubscribeForCustomAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IAlertParameters parameters,
                                                    IObserver<IAlertDatatypeItem> observer, CancellationToken ct)
    {
        using var cts = await PublicMethodCommonInitialCode(clientAppId, ct).ConfigureAwait(false);
        ct = cts.Token;
        // An infinite duration is used, as in SubscribeForDefaultAlertsAsync.
        await _alertManager.SubscribeForCustomAlertsAsync(clientAppId, datatypeId, itemId, parameters, observer, Timeout.InfiniteTimeSpan, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Unsubscribes from alert subscriptions for which the clientAppId, datatypeId,
    /// and itemId all match (without regard to alert parameters).
    /// </summary>
    /// <param name="clientAppId">AppId of the client that is unsubscribing</param>
    /// <param name="datatypeId">Datatype id</param>
    /// <param name="itemId">Item id</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>Asynchronous task</returns>
    public async Task UnsubscribeFromAlertsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
                                                 CancellationToken ct)
    {
        using var cts = await PublicMethodCommonInitialCode(clientAppId, ct).ConfigureAwait(false);
        // The alert parameters are not passed, so every subscription matching the client, datatype
        // and item is removed.
        await _alertManager.UnsubscribeFromAlertsAsync(clientAppId, datatypeId, itemId, cts.Token).ConfigureAwait(false);
    }

    /// <summary>
    /// Gets a hash of the item identifier, analysis identifier, and timestamp of an analysis item, which can be used to determine whether an analysis item has changed.
    /// </summary>
    /// <param name="item">The analysis item.</param>
    /// <returns>A hash of the analysis item.</returns>
    private int GetAnalysisItemUniqueId(IAnalysisDatatypeItem item)
    {
        // This is a 32-bit hash, so two different items can collide. Equal values suggest the item
        // is unchanged but do not prove it.
        unchecked
        {
            return System.HashCode.Combine(item.ItemId, item.AnalysisId, item.Timestamp);
        }
    }
}
