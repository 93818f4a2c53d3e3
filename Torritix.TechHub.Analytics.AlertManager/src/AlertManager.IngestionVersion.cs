using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsServer.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Platform.Common;
using Torritix.TechHub.Sdk.Common.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;

using Microsoft.Extensions.Logging;
using Microsoft.Win32;

using static Torritix.TechHub.Common.Logging.LoggingHelpers;
using static Torritix.TechHub.Platform.Common.VersionHelpers;


namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>Gathers and correlates alert metadata and manages run of alerts.</summary>
[DtpPlugin("{9db632b8-6544-4bff-bc05-786db0b30f8f}", "Alert Manager Plugin", "Manages DTP alerts.")]
[DtpPublisher]
[PublishedInterface(typeof(Torritix.TechHub.Analytics.Interfaces.IAlertManager))]
public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>,
                            IAgentPlugin,
                            IFrameworkPlugin,
                            Torritix.TechHub.Analytics.Interfaces.IAlertManager,
                            IMetadataAggregator<IAlertDatatypeMetadata>,
                            IInitializationNotificationSupport,
                            IDatatypeStateManagement
{

    /// <summary>All alert results from current alert operation.</summary>
    private List<ItemAndAppIds<IAlertDatatypeItem>> _alertResults = [];

    /// <summary>Retains client-specific requests until event is received signaling api client is initialized and ready to process request.</summary>
    private List<CustomAlertRequest> _alertRequests = [];


    #region IAlertManager Interface Support

    /// <summary>
    /// Applies a custom alert asynchronously.
    /// </summary>
    /// <param name="request">The parameters that define the custom alert in a <see cref="CustomAlertRequest" /> instance.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>
    /// The asynchronous task whose result is an <see cref="IRequestState" /> object containing the apply operation's state.
    /// The <see cref="IRequestState.AppId" /> property contains an <see cref="AnalyticsAppId" /> object, which can be used for
    /// checking the progress of the request using the associated client plugin's implementation of the appropriate
    /// method(s) of <see cref="Sdk.Common.PluginInterfaces.IMetadataAggregator" />, such as <see cref="GetMetadataRequestResult" />.
    /// </returns>
    /// <remarks>
    /// The request is submitted using an Alert Manager Client API client plugin's implementation of the API's ApplyAlertAsync method.
    /// </remarks>
    public async Task<IRequestState> ApplyAlertAsync(CustomAlertRequest request, CancellationToken ct)
    {
        using Activity? activity = DefaultActivitySource.StartActivity("ApplyAlert");
        // The returned state is built before the readiness check, so a deferred request and an
        // applied one hand the caller the same kind of handle.
        IRequestState requestState = new RequestState(new ClientAppId(request.ClientAppId), new AnalyticsAppId(request.AppId), DateTime.UtcNow);

        (bool isInitialized, var clientAppId) = IsClientInitialized(request);
        // A client that is not yet initialized gets nothing mapped or queued. The request waits in
        // _alertRequests for ClientInitializedAsync or ProcessClientRequests.
        if (isInitialized is false)
        {
            //<remars>return early without applying</remars>
            _alertRequests.Add(request);
            return requestState;
        }
        await ApplyCustomAlertAsync(request, ct);

        // The watcher starts only once mapping and enqueueing have succeeded; when either throws,
        // the exception reaches the caller and nothing is left polling for the request.
        Task? resultProvider = Task.Factory.StartNew(async () =>
        {
            // A ClientAppId that is not a GUID makes Guid.Parse throw inside the background
            // task, not in the caller.
            var guidIdentifier = new GuidIdentifier<ClientAppId>(Guid.Parse(request.ClientAppId));
            // The loop ends on the first batch found or on cancellation. A cancel during
            // Task.Delay throws OperationCanceledException.
            while (ct.IsCancellationRequested is false)
            {
                // <remarks>delayed wait and loop is on-purpose - we don't want to just spin for a result, keep checking for a result</remarks>
                await Task.Delay(TimeSpan.FromMilliseconds(100), ct);

                // The first call only looks. The following call removes the entries, so a
                // batch is consumed once.
                if ((await GetDtpClientCompletedAlerts(guidIdentifier, ct)).Any())
                {
                    var alertResults = await GetAndRemoveDtpClientCompletedAlerts(guidIdentifier, ct);
                    var results = new List<IAlertDatatypeItem>();
                    results.AddRange([.. alertResults.Select(a => a.Item1)]);

                    //<remarks>store alert's validated datatypes (which includes the above alerts) so that metadata inspection works properly</remarks>
                    await CompleteOperation(
                        results,
                        requestState.Id,
                        null,
                        ct);

                    // The result is recorded as Completed only after CompleteOperation has
                    // stored the alerts.
                    IngestRequestResult result = new(requestState.Id, requestState.AppId!, requestState.AppId!, ct)
                    {
                        RequestStatus = RequestStatus.Completed
                    };
                    _requestResults.Add(result);
                    break;
                }

            }

        }, TaskCreationOptions.LongRunning);

        return requestState;
    }

    /// <summary>Sends applicable custom alert(s) to DTP clients.</summary>
    /// <param name="request">The parameters that define the custom alert in a <see cref="CustomAlertRequest" /> instance.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <remarks>The request is submitted using an Alert Manager Client API client plugin's implementation of the API's ApplyAlertAsync method.</remarks>
    internal async Task ApplyCustomAlertAsync(CustomAlertRequest request, CancellationToken ct)
    {
        var items = MapAlertRequest(request);
        // An empty mapping is still passed on to the queue.
        await EnqueueApplicationRequest(items, ct);
    }

    #endregion

    #region IInitializationNotificationSupport Interface Members

    /// <summary>
    /// Client app is notifying the plugin that the client app has been initialized and plugin should perform any pending operations related
    /// to that client.
    /// </summary>
    /// <param name="initializationInfo">Provides plugin with client app ID, location of the module the client app is notifying plugin about, and the
    /// location of the client app's configuration file.</param>
    public async Task ClientInitializedAsync(ClientInitializationInfo initializationInfo, CancellationToken ct)
    {
        if (initializationInfo.ClientAppId is not null)
        {
            DtpWriteInformation($"Received note that client app '{initializationInfo.ClientAppId}' has been initialized in module '{initializationInfo.InitializedModulePath}' " +
                                $"using configuration '{initializationInfo.ConfigurationFilePath}.");

            // The snapshot lets requests be removed inside the loop without breaking the
            // enumeration.
            var requests = _alertRequests.Where(r => r.ClientAppId == initializationInfo.ClientAppId).ToList();
            foreach (var request in requests)
            {
                //<remarks>replay request</remarks>
                await ApplyAlertAsync(request, ct);
                // Removal follows the replay, so a throwing replay leaves the request pending. A
                // still-uninitialized client has the request parked again before this removal.
                _alertRequests.Remove(request);
            }
        }
    }

    #endregion

    #region Framework Overrides


    /// <inheritdoc />
    internal override async Task<(ResponseStatus status, List<ItemAndAppIds<IAlertDatatypeMetadata>> results)> InspectMetadataAsync(
                                    List<ClientAppId> clientAppIds,
                                    List<IAlertDatatypeItem> itemsToInspect,
                                    IngestRequestState<IAlertDatatypeItem>[] requestStates,
                                    CancellationToken ct)
    {
        using Activity? activity = DefaultActivitySource.StartActivity($"{nameof(AlertManager)}::{nameof(InspectMetadataAsync)}");

        DtpWriteVerbose($"Received metadata request for {string.Join('|', clientAppIds)} with {itemsToInspect.Count} items......");

        //<remarks>itemsToInspect will contain source-available alert metadata plus any custom alert metadata</remarks>
        if (itemsToInspect.Any())
        {

            // <remarks>Here we'll start to correlate the important identifying information of the metadata
            //<remarks>We're going to remove all metadata received that is not an alert to this manager.</remarks>
            _results.RemoveAll(m => m.Metadata is not IAlertDatatypeMetadata);
            // Only alert samples remain, so the Cast holds. The query is lazy and re-reads
            // _results on each enumeration.
            var receivedAlerts = _results.Cast<DependencySample>().Select(d => d.Metadata as IAlertDatatypeMetadata);

            //<remarks>We'll need the metadata to identify the item so we can validate it</remarks>
            var analyzed = await AlertAnalysis.Analyze(_results, ct);
            var finalized = await AlertValidator.TransformAndValidateAsync(analyzed, ct);
            // Each tuple carries every client id sharing its parameters. For example, (A,p1),
            // (B,p1), (C,p2) give p1 entries with [A,B] and a p2 entry with [C].
            var filteredWithAppIds = finalized.Select<Tuple<ClientAppId, IAlertParameters, IAlertDatatypeItem>, Tuple<IAlertParameters, ItemAndAppIds<IAlertDatatypeItem>>>(
                t => new Tuple<IAlertParameters, ItemAndAppIds<IAlertDatatypeItem>>(t.Item2, new ItemAndAppIds<IAlertDatatypeItem>(t.Item3, [.. finalized.Where(a => a.Item2 == t.Item2).Select(t => t.Item1)])));

            //<remarks>correlate the metadata items with the original items - alert output, custom agent comland, etc..</remarks>
            //<remarks>match server alerts to metadata that we want to inspect</remarks>
            var inspectedMatches = itemsToInspect.Join(filteredWithAppIds, o => o.Parameters, f => f.Item1, (item, validated) => new { item, validated }).ToList();
            // This is deferred, and each enumeration creates new samples with a new UtcNow.
            var inspectedSamples = inspectedMatches.Select(j => new DependencySample(DateTimeOffset.UtcNow, j.validated.Item2));

            //<remark>no alerts found</remark>
            if ((receivedAlerts is null || !receivedAlerts.Any()) && !inspectedSamples.Any())
                return (ResponseStatus.Success, []);


            //<remarks>match server alert metadata to metadata we want to inspect</remarks>
            var receivedMatches = receivedAlerts!.Join(filteredWithAppIds, o => o!.AlertParameters, f => f.Item2.Value.Parameters, (received, validated) => new { received, validated }).ToList();
            // Received metadata is matched to validated items by parameters, unlike the
            // inspected-items join above.
            var receivedSamples = receivedMatches.Select(j => new DependencySample(DateTimeOffset.UtcNow, j.validated.Item2));

            //<remarks>If we got alerts from clients, we'll add them to our results.</remarks>
            if (inspectedSamples.Any())
                _results.AddRange(inspectedSamples);
            if (receivedSamples.Any())
                _results.AddRange(receivedSamples);

            // <remarks>No further analysis to perform on alert metadata.</remarks>
            return (ResponseStatus.Success, _results.Select(r => new ItemAndAppIds<IAlertDatatypeMetadata>(r.Metadata as IAlertDatatypeMetadata ?? default, clientAppIds)).ToList());
        }
        else
        {
            // An empty input returns success with no metadata and leaves _results as is.
            return (ResponseStatus.Success, []);
        }
    }


    /// <inheritdoc />
    internal override async Task<int> SignalIngestionEnd(
        List<ClientAppId> clientAppIds,
        List<IAlertDatatypeItem>? results,
        Guid? requestId,
        bool? scheduled,
        CancellationToken ct)
    {

        using Activity? activity = timedActivitySource.StartActivity("AlertManagerEndIngestion");
        activity?.SetTag("TaskName", RegisteredAppId);
        // Null results skip aggregation and forwarding, and return 0.
        if (results is null)
            return 0;

        //<remarks>send results back to system manager</remarks>
        var dependencies = await AggregateDependencies(clientAppIds, results, ct);

        // Each call reports a new TaskId with status Completed.
        return await MessageArrived(
            new IngestRequestState<IAlertDatatypeItem>(Plugin.AppId.ToString(), GetType().AssemblyQualifiedName!, clientAppIds, [.. results], [.. dependencies])
            {
                TaskId = Guid.NewGuid(),
                FinalTaskSource = RegisteredAppId.ToString(),
                RequestStatus = RequestStatus.Completed,
                RequestId = requestId,
                IngestRequestModifiers = Torritix.TechHub.Metadata.Interfaces.IngestRequestModifiers.None,
            },
            [.. clientAppIds],
            ct);
    }


    /// <inheritdoc />
    internal override async Task<List<ItemAndAppIds<IAlertDatatypeItem>>> AggregateDependencies(List<ClientAppId> clientAppIds, List<IAlertDatatypeItem> results, CancellationToken ct)
    {
        using Activity? activity = timedActivitySource.StartActivity("AggregateDependencies");

        var aggregated = (await base.AggregateDependencies(clientAppIds, results, ct)).ToList();
        if (_injectedResults.Any(kvp => kvp.Value.Any()))
        {
            // ToList materializes the flattened list before the dictionary is cleared on the next
            // line.
            var injected = _injectedResults.SelectMany(kvp => kvp.Value.Select(x => (AppId: kvp.Key, x.Item1, x.Item2))).ToList();
            _injectedResults.Clear();

            foreach (var item in injected)
            {
                //<remarks>Need to transform alert actions to what the CLI would have done.</remarks>
                var transformedItem = AlertValidator.TransformAction((item.Item3 as IAlert)!);
                // Existence and the index below are both checked against the transformed item.
                var existingAlert = aggregated.FirstOrDefault(i => i.Item!.Equals(transformedItem));

                //<remarks>2. if alert metadata exists for app id, add it to the item app id dependencies.</remarks>
                var index = aggregated.FindIndex(i => i.Item!.Equals(transformedItem));
                if (existingAlert is null)
                {

                    //<remarks>1. if item is not found, add it to the collection.</remarks>
                    //<remarks>NOTE: contrary to resharper's opinion, we use the ctor that unpacks an ienumerable to the to-be-ctor'd collection.</remarks>
                    aggregated.Add(new(transformedItem, [item.AppId]));
                }
                else
                {
                    // An id is added only for a matching transformed entry with severity other
                    // than Normal or Unknown, and never twice.
                    if (index > -1)
                        if ((item.Item3.Severity != Severity.Normal && item.Item3.Severity != Severity.Unknown) && !aggregated[index].AppIds.Contains(item.AppId))
                            aggregated[index].AppIds.Add(item.AppId);
                }
            }
        }
        // Clearing on both sides of FilterResults confines _filteredResults to this call.
        _filteredResults.Clear();
        FilterResults(results);
        if (_filteredResults.Any())
            foreach (var item in _filteredResults.Items)
                aggregated.Add(new(item, _filteredResults.Appid));
        _filteredResults.Clear();
        _injectedResults.Clear();

        return aggregated;
    }

    #endregion

    #region Framework Private/Internal Members

    /// <summary>Processes pending requests of a client.</summary>
    /// <param name="clientAppId">Client app id.</param>
    /// <param name="ct">Cancellation token.</param>
    internal override async Task ProcessClientRequests(ClientAppId clientAppId, CancellationToken ct)
    {
        // The snapshot allows removal from _alertRequests inside the loop.
        var requests = _alertRequests.Where(r => (GuidIdentifier<ClientAppId>)r.ClientAppId == clientAppId).ToList();
        if (!requests.Any())
            return;

        foreach (var request in requests)
        {
            var items = MapAlertRequest(request);
            await EnqueueApplicationRequest(items, ct);
            // A request is removed only once its items are enqueued.
            _alertRequests.Remove(request);
        }

        await Task.CompletedTask;
    }

    #endregion

    #region Sample Data Support

    /// <inheritdoc />
    public async Task<IAlertDatatypeItem?> GetLatestSampleCustomAlertAsync(Type itemType, CustomAlertRequest request, TimeSpan interval, CancellationToken ct)
    {
        using Activity? activity = DefaultActivitySource.StartActivity($"Get {nameof(IAlertDatatypeItem)}");

        CollectionInfo? collectionInfo = await SampleDataContext.GetCollectionInfoAsync(itemType, ct);
        // Null is returned when LastEntry is more than interval ahead of now. For example, with
        // interval 5 min and LastEntry at now+10 min, the remainder is 5 min > 0.
        if (collectionInfo is null || collectionInfo.Value.LastEntry - DateTimeOffset.UtcNow - interval > TimeSpan.Zero)
        {
            // <remarks>No alert item within interval and we've hit our limit - give up.</remarks>
            return default;
        }

        // <remarks>Gets latest item unless isn't found within interval.</remarks>
        (bool itemFound, IAlertDatatypeItem? item) = await SampleDataContext.TryGetItemAsync<IAlertDatatypeItem>(itemType, interval, ct);

        // itemFound is ignored; no item means null.
        return item ?? default;
    }

    /// <inheritdoc />
    public async Task CollectGetSampleAlertDataAsync(string appId, DynamicCollection? collection, bool resetSampleData, TimeSpan? interval, CancellationToken ct)
    {
        // appId may be rewritten by PreAnalysisCheck through ref.
        bool continueProc = PreAnalysisCheck(collection, resetSampleData, interval, ref appId);
        if (!continueProc)
            return;

        var alerters = TalvoTec.GetDtpPlugins<IAlerter>();
        var meta = alerters.SelectMany(i => i.MetadataTypes).ToList();
        // Only the exact DynamicCollector type matches, not derived types.
        var alertData = meta.Where(m => m.GetType() == typeof(DynamicCollector));
        if (alertData is null || !alertData.Any())
            return;

        DynamicCollector? dynamicCollector = alertData.FirstOrDefault() as DynamicCollector;
        if (dynamicCollector is not null)
        {
            WinRegistryCollector? winReg = dynamicCollector.WinReg;
            if (winReg is not null)
            {
                await winReg.CollectAsync(ct);
            }
            DtpWmiCollector? wmi = dynamicCollector.DtpWmi;
            if (wmi is not null)
            {
                // A code of 21 aborts before event-log collection and sample mapping.
                int response = await wmi.CollectAsync(ct, null);
                // <remarks>21 means an error retrieval of WMI info.</remarks>
                if (response == 21)
                    return;
            }
            DtpWinEventLogCollector winEvents = new();
            bool success = await winEvents.CollectAsync(ct);


            // <remarks>get sample alert info</remarks>
            var definition = dynamicCollector.DefinitionFiles.FirstOrDefault() ?? string.Empty;
            (int input, string output) res = (0, string.Empty);
            // A missing definition or a null result leaves input 0, and only input 1 builds a
            // sample.
            if (!string.IsNullOrEmpty(definition))
                res = DTP_EvaluateWithMetadata.GetDefinition("alert", "Reliability", ref definition) ?? (0, string.Empty);
            if (res.input == 1)
            {
                SeverityDefinition sevDef = new(res.output);
                var alert = dynamicCollector.Alert.FirstOrDefault();
                if (alert is not null)
                {
                    string message = alert.Message;
                    // An empty threshold falls back to Count.
                    string threshold = !string.IsNullOrEmpty((alert as IConfigurableThreshold)!.Threshold) ? (alert as IConfigurableThreshold)!.Threshold : alert.Count.ToString();

                    CustomAlertRequest request = new(
                        new Severity(sevDef.Severity),
                        new Category(sevDef.Category),
                        new Message(message),
                        new ClientActions(),
                        new AlertThreshold(threshold));
                    // The first loaded alerter is named as the requesting client.
                    request.ClientAppId = alerters.First().RegisteredAppId.ToString();

                    // An empty mapping makes First() throw.
                    IAlert sampleAlert = (IAlert)MapAlertRequest(request).First();
                    // "gpu" monitors, matched case-insensitively, skip this branch and land in the
                    // WMI branch. Branch order decides this.
                    if ((sampleAlert.DatatypeId == DataTypes.AlertLogEvent || sampleAlert.DatatypeId == DataTypes.AlertWin) && !alert.Monitor.Equals("gpu", StringComparison.CurrentCultureIgnoreCase))
                    {
                        var item = new LogEventAlert(sampleAlert.Parameters.ToArray())
                        {
                            AppId = new AnalyticsAppId(Guid.NewGuid())
                        };
                        _sampleAlertData.Add((sampleAlert, item));
                    }
                    else if (sampleAlert.DatatypeId == DataTypes.AlertWmi || alert.Monitor.Equals("gpu", StringComparison.CurrentCultureIgnoreCase))
                    {
                        var item = new WmiAlert(sampleAlert.Parameters.ToArray())
                        {
                            AppId = new AnalyticsAppId(Guid.NewGuid())
                        };
                        _sampleAlertData.Add((sampleAlert, item));
                    }
                    else if (sampleAlert.DatatypeId == DataTypes.AlertReg)
                    {
                        RegistryConfigurationSet? regCon = dynamicCollector.Registry as RegistryConfigurationSet;
                        if (regCon is not null)
                        {
                            RegistryItem? first = regCon.Items.FirstOrDefault();
                            if (first is not null)
                            {
                                // First() throws if the registry item has no conditions.
                                RegistryCondition cond = first.Conditions.First();
                                string data = cond.Data;
                                string valueName = cond.ValueName;
                                RegistryValueKind kind = cond.DataType;
                                var item = new RegistryStringAlert(sampleAlert.Parameters.ToArray())
                                {
                                    AppId = new AnalyticsAppId(Guid.NewGuid()),
                                    Data = data,
                                    ValueName = valueName,
                                    DataType = kind,
                                    DisplayName = cond.DisplayName
                                };
                                _sampleAlertData.Add((sampleAlert, item));
                            }
                        }
                    }
                    else if (sampleAlert.DatatypeId == DataTypes.AlertDev)
                    {
                        // The machine name fills the serial number, and the local time fills the
                        // display name.
                        var item = new DevicesAlert(sampleAlert.Parameters.ToArray())
                        {
                            AppId = new AnalyticsAppId(Guid.NewGuid()),
                            SerialNumber = Environment.MachineName,
                            IsExpected = true,
                            DisplayName = DateTimeOffset.Now.ToString()
                        };
                        _sampleAlertData.Add((sampleAlert, item));
                    }
                }
            }
        }
    }

    /// <inheritdoc />
    public async Task<HashSet<string>?> GetSampleAlertDataAsync(string appId, DynamicCollection? collection, bool samplesOnly, bool resetSampleData, TimeSpan? interval, CancellationToken ct)
    {
        // Samples are collected only when none are cached or a reset is requested.
        if (_sampleAlertData.Count < 1 || resetSampleData)
            await CollectGetSampleAlertDataAsync(appId, collection, resetSampleData, interval, ct);

        Uri dataPath = new($"{appDataTechHubDir.FullName}\\{BootstrapSampleDataPath}");

        // Only newly-generated sample data gets written to file.
        if (samplesOnly)
            return default;

        //<remarks>return alert types for each sample file.</remarks>
        return await WriteSampleData(dataPath);
    }

    /// <summary>Returns known alert types.</summary>
    /// <param name="appId">App id.</param>
    /// <returns>Types that this analyzer analyzes.</returns>
    public Type[] GetSupportedTypes(string appId) => [typeof(ListeningPortAlert), typeof(ServiceAlert), typeof(RegistryDWordAlert), typeof(RegistryStringAlert),
                                                                 typeof(LogEventAlert), typeof(DevicesAlert), typeof(WmiAlert)];

    /// <inheritdoc />
    public Type[] GetCustomAlerterSupportedTypes(string appId, DynamicCollection collection) => GetSupportedTypes(appId);

    /// <inheritdoc />
    private async Task<HashSet<string>> WriteSampleData(Uri dataPath)
    {
        HashSet<string> sampleFiles = new();

        // Write sample files and write their full respective name to an output (e.g. existingFiles).
        foreach (var pair in _sampleAlertData)
        {
            SampleData sampleData = new()
            {
                DatatypeId = pair.Metadata.DatatypeId,
                Sample = (await pair.Data.ToSampleData()).Sample
            };
            var output = sampleData.Sample;
            // Samples of the same type share one file name. FileMode.Create keeps only the last
            // write, and the set lists the name once.
            StringBuilder fileName = new(string.Concat(pair.Metadata.Type.ToString().Split('.').Last(), SampleDataExtension));

            if (!Directory.Exists(dataPath.LocalPath))
                Directory.CreateDirectory(dataPath.LocalPath);
            using FileStream outStream = new(@$"{dataPath.LocalPath}{fileName}", FileMode.Create);
            using StreamWriter writer = new(outStream);
            await writer.WriteAsync(output);

            sampleFiles.Add(fileName.ToString());
        }

        return sampleFiles;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Maps a custom alert request to the corresponding <see cref="IAlert"/> items.
    /// </summary>
    /// <param name="request">File-system received alert request.</param>
    private List<IDatatypeItem> MapAlertRequest(CustomAlertRequest request)
    {
        // Unknown category or severity yields a unique random GUID. Security maps to
        // SecurityAlertRequest and everything else to AlertRequest.
        static Guid EnsureValidCategory(ClientAppId clientAppId, ICategory category, ISeverity severity)
        {
            if (category == Sdk.Common.PluginInterfaces.ClientRequestHandler.Category.Unknown)
            {
                Guid appId = Guid.NewGuid();
                logger.LogError("Category \"{Category}\" requested from client \"{ClientAppId}\", supplying unique app id \"{AppId}\".", category, clientAppId, appId);
                return appId;
            }
            if (severity == Sdk.Common.PluginInterfaces.ClientRequestHandler.Severity.Unknown)
            {
                Guid appId = Guid.NewGuid();
                logger.LogError("Severity \"{Severity}\" requested from client \"{ClientAppId}\", supplying unique app id \"{AppId}\".", severity, clientAppId, appId);
                return appId;
            }

            return category == Sdk.Common.PluginInterfaces.ClientRequestHandler.Category.Security ? DataTypes.SecurityAlertRequest : DataTypes.AlertRequest;
        }

        using (timedActivitySource.StartActivity($"{nameof(AlertManager)}::{nameof(MapAlertRequest)}"))
        {
            var mappedItems = new List<IDatatypeItem>();
            // A non-ISeverity value, or an unmatched category/threshold pair, returns an empty
            // list.
            switch (request.Severity)
            {
                case ISeverity severity:
                    {
                        ClientAppId clientAppId = new(request.ClientAppId);

                        // Threshold type chooses the class: string gives LogEventAlert, int gives
                        // ServiceAlert, and int[] gives ListeningPortAlert.
                        switch (request.Category, request.Threshold)
                        {
                            case (ICategory category, IThreshold<string> threshold):
                                {
                                    AnalyticsAppId analyticsAppId = new(EnsureValidCategory(clientAppId, category, severity));

                                    var alert = new LogEventAlert(
                                        severity,
                                        category,
                                        request.Message,
                                        threshold: threshold,
                                        actions: request.ClientActions.ToArray())

                                    {
                                        DisplayName = $"{clientAppId} {category.Value} it!",
                                        InfoLink = request.InfoLink ?? string.Empty,
                                        AppId = analyticsAppId
                                    };
                                    mappedItems.Add(alert);
                                    break;
                                }
                            case (ICategory category, IThreshold<int> threshold):
                                {
                                    AnalyticsAppId analyticsAppId = new(EnsureValidCategory(clientAppId, category, severity));

                                    // The request's client actions are passed positionally here.
                                    var alert = new ServiceAlert(
                                        severity,
                                        category,
                                        request.Message,
                                        request.ClientActions,
                                        threshold: threshold)

                                    {
                                        DisplayName = $"{clientAppId} {category.Value} it!",
                                        InfoLink = request.InfoLink ?? string.Empty,
                                        AppId = analyticsAppId
                                    };
                                    mappedItems.Add(alert);
                                    break;
                                }
                            case (ICategory category, IThreshold<int[]> threshold):
                                {
                                    AnalyticsAppId analyticsAppId = new(EnsureValidCategory(clientAppId, category, severity));

                                    var alert = new ListeningPortAlert(
                                        severity,
                                        category,
                                        request.Message,
                                        threshold: threshold,
                                        actions: request.ClientActions.ToArray())
                                    {
                                        DisplayName = $"{clientAppId} {category.Value} it!",
                                        InfoLink = request.InfoLink ?? string.Empty,
                                        AppId = analyticsAppId
                                    };
                                    mappedItems.Add(alert);
                                    break;
                                }
                        }

                        break;
                    }
            }

            return mappedItems;
        }

    }

    #endregion

}
