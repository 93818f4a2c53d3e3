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
        // applied one hand the caller the same kind of handle, keyed by the request's own app id.
        IRequestState requestState = new RequestState(new ClientAppId(request.ClientAppId), new AnalyticsAppId(request.AppId), DateTime.UtcNow);

        (bool isInitialized, var clientAppId) = IsClientInitialized(request);
        // A client that is not yet initialized gets nothing mapped or queued here. The request is
        // parked in _alertRequests and later replayed by ClientInitializedAsync or
        // ProcessClientRequests.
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
            // Guid.Parse throws when ClientAppId is not a GUID. The throw happens inside the
            // background task, not in the caller.
            var guidIdentifier = new GuidIdentifier<ClientAppId>(Guid.Parse(request.ClientAppId));
            // The loop ends on the first batch of completed alerts or on cancellation.
            // Task.Delay throws OperationCanceledException when ct is cancelled during the 100
            // ms wait.
            while (ct.IsCancellationRequested is false)
            {
                // <remarks>delayed wait and loop is on-purpose - we don't want to just spin for a result, keep checking for a result</remarks>
                await Task.Delay(TimeSpan.FromMilliseconds(100), ct);

                // This first call only checks for completed alerts. The entries are taken out
                // by the next call, so a batch is consumed only once something is known to be
                // there.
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

                    // The request state's AppId is passed for both id arguments. The result is
                    // recorded as Completed only after CompleteOperation has stored the
                    // alerts.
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
        // An empty mapping, from a threshold type MapAlertRequest does not handle, is still passed
        // on to EnqueueApplicationRequest.
        var items = MapAlertRequest(request);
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

            // ToList takes a snapshot because requests are removed from _alertRequests inside the
            // loop. Enumerating the live list while removing would throw.
            var requests = _alertRequests.Where(r => r.ClientAppId == initializationInfo.ClientAppId).ToList();
            foreach (var request in requests)
            {
                //<remarks>replay request</remarks>
                await ApplyAlertAsync(request, ct);
                // Removal happens only after the replay returns, so a replay that throws leaves
                // the request pending. If the client still reads as uninitialized, ApplyAlertAsync
                // parks the request again before this removes it.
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
            // Non-alert metadata was removed on the line above, so Cast and Analyze see only alert
            // samples. receivedAlerts is lazy and reflects _results each time it is enumerated.
            var receivedAlerts = _results.Cast<DependencySample>().Select(d => d.Metadata as IAlertDatatypeMetadata);

            //<remarks>We'll need the metadata to identify the item so we can validate it</remarks>
            var analyzed = await AlertAnalysis.Analyze(_results, ct);
            var finalized = await AlertValidator.TransformAndValidateAsync(analyzed, ct);
            // Each finalized tuple is paired with every client id whose tuple has equal
            // parameters. For example, (A,p1), (B,p1), (C,p2) give two p1 entries that both carry
            // [A,B], and one p2 entry carrying [C].
            var filteredWithAppIds = finalized.Select<Tuple<ClientAppId, IAlertParameters, IAlertDatatypeItem>, Tuple<IAlertParameters, ItemAndAppIds<IAlertDatatypeItem>>>(
                t => new Tuple<IAlertParameters, ItemAndAppIds<IAlertDatatypeItem>>(t.Item2, new ItemAndAppIds<IAlertDatatypeItem>(t.Item3, [.. finalized.Where(a => a.Item2 == t.Item2).Select(t => t.Item1)])));

            //<remarks>correlate the metadata items with the original items - alert output, custom agent comland, etc..</remarks>
            //<remarks>match server alerts to metadata that we want to inspect</remarks>
            var inspectedMatches = itemsToInspect.Join(filteredWithAppIds, o => o.Parameters, f => f.Item1, (item, validated) => new { item, validated }).ToList();
            // inspectedSamples is deferred, so each enumeration builds new DependencySample objects with a
            // fresh UtcNow timestamp.
            var inspectedSamples = inspectedMatches.Select(j => new DependencySample(DateTimeOffset.UtcNow, j.validated.Item2));

            //<remark>no alerts found</remark>
            if ((receivedAlerts is null || !receivedAlerts.Any()) && !inspectedSamples.Any())
                return (ResponseStatus.Success, []);


            //<remarks>match server alert metadata to metadata we want to inspect</remarks>
            var receivedMatches = receivedAlerts!.Join(filteredWithAppIds, o => o!.AlertParameters, f => f.Item2.Value.Parameters, (received, validated) => new { received, validated }).ToList();
            // This join matches received alert metadata to validated items by parameters, where
            // the earlier join matched the items under inspection.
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
            // An empty inspection list returns success with no metadata, and _results is left
            // untouched.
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
        // A null result list means nothing is aggregated or forwarded, and 0 is returned.
        if (results is null)
            return 0;

        //<remarks>send results back to system manager</remarks>
        var dependencies = await AggregateDependencies(clientAppIds, results, ct);

        // Every ingestion end gets a fresh TaskId and is always reported as Completed, whatever
        // the request id.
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
            // ToList makes the flattened list real before the Clear below. The lazy SelectMany
            // would otherwise read an already emptied dictionary.
            var injected = _injectedResults.SelectMany<KeyValuePair<ClientAppId, List<(IAlertParameters, IAlertDatatypeItem)>>, (ClientAppId AppId, IAlertParameters, IAlertDatatypeItem)>(kvp => kvp.Value.Select(x => (kvp.Key, x.Item1, x.Item2))).ToList();
            _injectedResults.Clear();

            foreach (var item in injected)
            {
                //<remarks>Need to transform alert actions to what the CLI would have done.</remarks>
                var transformedItem = AlertValidator.TransformAction((item.Item3 as IAlert)!);
                // The existence check and the index lookup below both compare the transformed item.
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
                    // An app id joins an existing entry only when that entry matches the
                    // transformed item, the severity is neither Normal nor Unknown, and the id is
                    // not already listed, which keeps ids free of duplicates.
                    if (index > -1)
                        if ((item.Item3.Severity != Severity.Normal && item.Item3.Severity != Severity.Unknown) && !aggregated[index].AppIds.Contains(item.AppId))
                            aggregated[index].AppIds.Add(item.AppId);
                }
            }
        }
        // Clearing before FilterResults makes _filteredResults hold only this call's results.
        // Clearing again after the merge keeps them from leaking into the next aggregation.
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
        // The snapshot is needed because requests are removed inside the loop.
        var requests = _alertRequests.Where(r => (GuidIdentifier<ClientAppId>)r.ClientAppId == clientAppId).ToList();
        if (!requests.Any())
            return;

        foreach (var request in requests)
        {
            var items = MapAlertRequest(request);
            await EnqueueApplicationRequest(items, ct);
            // A request is dropped only after its items are enqueued, so a failed enqueue leaves
            // it pending for a later pass.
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
        // Gives up when LastEntry lies more than interval past now. For example, with interval 5
        // min and LastEntry at now+10 min, 10−5 = 5 min > 0, so it returns null.
        if (collectionInfo is null || collectionInfo.Value.LastEntry - DateTimeOffset.UtcNow - interval > TimeSpan.Zero)
        {
            // <remarks>No alert item within interval and we've hit our limit - give up.</remarks>
            return default;
        }

        // <remarks>Gets latest item unless isn't found within interval.</remarks>
        (bool itemFound, IAlertDatatypeItem? item) = await SampleDataContext.TryGetItemAsync<IAlertDatatypeItem>(itemType, interval, ct);

        // The found flag is not consulted; a missing item simply yields null.
        return item ?? default;
    }

    /// <inheritdoc />
    public async Task CollectGetSampleAlertDataAsync(string appId, DynamicCollection? collection, bool resetSampleData, TimeSpan? interval, CancellationToken ct)
    {
        // PreAnalysisCheck receives appId by ref and may replace it before the collection runs.
        bool continueProc = PreAnalysisCheck(collection, resetSampleData, interval, ref appId);
        if (!continueProc)
            return;

        var alerters = TalvoTec.GetDtpPlugins<IAlerter>();
        var meta = alerters.SelectMany(i => i.MetadataTypes).ToList();
        // The exact type match leaves out subclasses of DynamicCollector.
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
                // A code of 21 stops the whole collection before event logs are read and before
                // any sample is mapped.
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
            // Without a definition file, or with a null GetDefinition result, res stays (0, ""),
            // so no sample is built. Only input 1 goes on.
            if (!string.IsNullOrEmpty(definition))
                res = DTP_EvaluateWithMetadata.GetDefinition("alert", "Reliability", ref definition) ?? (0, string.Empty);
            if (res.input == 1)
            {
                SeverityDefinition sevDef = new(res.output);
                var alert = dynamicCollector.Alert.FirstOrDefault();
                if (alert is not null)
                {
                    string message = alert.Message;
                    // An empty configured threshold falls back to the alert's Count as text.
                    string threshold = !string.IsNullOrEmpty((alert as IConfigurableThreshold)!.Threshold) ? (alert as IConfigurableThreshold)!.Threshold : alert.Count.ToString();

                    CustomAlertRequest request = new(
                        new Severity(sevDef.Severity),
                        new Category(sevDef.Category),
                        new Message(message),
                        new ClientActions(),
                        new AlertThreshold(threshold));
                    // The sample request is attributed to the first loaded alerter.
                    request.ClientAppId = alerters.First().RegisteredAppId.ToString();

                    // First() throws if the mapping is empty.
                    IAlert sampleAlert = (IAlert)MapAlertRequest(request).First();
                    // A "gpu" monitor, matched case-insensitively, is kept out of this branch and
                    // sent to the WMI branch below whatever its datatype. Reordering the branches
                    // changes that routing.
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
                                // First() throws when the first registry item has no conditions.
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
                        // The machine name stands as the serial number, and the current local time
                        // as the display name.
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
        // Collection runs when there are no samples yet or when a reset is asked for. Otherwise
        // the cached samples are reused.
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
            // The file name is the last dot segment of the type name plus the extension. Two
            // samples of one type write the same file; FileMode.Create overwrites it, so the last
            // one wins and the set holds the name once.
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
        // An Unknown category or severity gets a fresh random GUID, so such alerts never share a
        // datatype id. Security maps to SecurityAlertRequest and any other category to
        // AlertRequest.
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
            // Only an ISeverity goes on. Any other severity, or a category/threshold pair that
            // matches no case, yields an empty list.
            switch (request.Severity)
            {
                case ISeverity severity:
                    {
                        ClientAppId clientAppId = new(request.ClientAppId);

                        // The threshold's type picks the alert class: string gives LogEventAlert,
                        // int gives ServiceAlert, and int[] gives ListeningPortAlert.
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

                                    // ServiceAlert gets the request's actions, passed positionally.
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
