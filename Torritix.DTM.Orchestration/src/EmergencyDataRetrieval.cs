using System.Text.Json.Nodes;
using Torritix.DTM.Orchestration.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.NonTransmissionReasons;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Orchestration;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Transmission;
using IConfigurationRequestHandler = Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator.IConfigurationRequestHandler;
using IInstrumentationClientRequestHandler = Torritix.TechHub.Instrumentation.IClientRequestHandler;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// Catches up the days of a lookback period whose standard or computed-alert bundle was not
/// transmitted: for each such day one workflow is started through the workflow manager that
/// retrieves that day's data of the datatypes that the profile schedules for the midnight
/// transmission, and the day is reported with the nightly report not available yet.
/// </summary>
internal sealed class EmergencyDataRetrieval : IDisposable
{
    private static readonly BundleType[] DailyBundleTypes = [BundleType.Standard, BundleType.ComputedAlert];
    private static readonly string OneDay = TimeSpan.FromDays(1).ToString("c");

    private readonly ClientAppId _clientAppId;
    private readonly IWorkflowManager _workflowManager;
    private readonly BundleIdGenerator _bundleIdGenerator;
    private readonly ActionListRetriever _actionListRetriever;
    private readonly IDtpLog _log;
    private readonly CancellationTokenSource _tokenSource = new();

    private EmergencyDataRetrieval(ClientAppId clientAppId, IWorkflowManager workflowManager,
        IInstrumentationClientRequestHandler instrumentationCrh, IDtpLog log)
    {
        _clientAppId = clientAppId;
        _workflowManager = workflowManager;
        _bundleIdGenerator = new BundleIdGenerator(instrumentationCrh);
        _actionListRetriever = new ActionListRetriever(log);
        _log = log;
    }

    public static Task<EmergencyDataRetrieval> CreateAsync(ClientAppId clientAppId, IWorkflowManager workflowManager,
        IInstrumentationClientRequestHandler instrumentationCrh, ITransmissionManager transmissionManager,
        IConfigurationRequestHandler configurationCrh, IDataManager dataManager, IAssemblyResourceHelper assemblyResourceHelper, IDtpLog log)
    {
        ArgumentNullException.ThrowIfNull(workflowManager);
        return Task.FromResult(new EmergencyDataRetrieval(clientAppId, workflowManager, instrumentationCrh, log));
    }

    /// <summary>
    /// Returns the transmitted days as they are, and for each caught-up day its bundles with the
    /// nightly report not available yet.
    /// </summary>
    public async Task<IReadOnlyList<DailyBundleTransmissions>> RunEmergencyDataRetrievalAsync(
        IEnumerable<DailyBundleTransmissions> dailyBundleTransmissions, int lookbackDays, CancellationToken ct)
    {
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct, _tokenSource.Token);
        var report = await CreateReportAsync(dailyBundleTransmissions, lookbackDays, cts.Token).ConfigureAwait(false);
        var result = report.SuccessfulTransmissions.ToList();

        foreach (var (day, missing) in report.DaysWithMissingWorkflows.OrderBy(d => d.Key))
        {
            var localDate = new DateTimeOffset(day.ToDateTime(TimeOnly.MinValue, DateTimeKind.Local));
            var bundleId = await _bundleIdGenerator.RetrieveBundleIdAsync(localDate.DateTime, cts.Token).ConfigureAwait(false);
            try
            {
                var clientInformation = new ClientInformation(_clientAppId, TransmissionExecutor.OrchestratorApplicationName,
                    typeof(EmergencyDataRetrieval).Assembly.GetName().Version?.ToString() ?? string.Empty);
                var workflowId = await _workflowManager.StartWorkflowAsync(_clientAppId, clientInformation, missing.WorkflowJson, cts.Token).ConfigureAwait(false);
                _log?.Info($"{nameof(RunEmergencyDataRetrievalAsync)}: workflow {workflowId} retrieves {day:O} for {string.Join(", ", missing.MissingBundleTypes)}.");
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                _log?.Error(ex, $"{nameof(RunEmergencyDataRetrievalAsync)}: the workflow of {day:O} could not be started.");
            }

            result.Add(new DailyBundleTransmissions(localDate, bundleId,
                missing.MissingBundleTypes.Select(type => new BundleTransmissionDetail(type, SchemaIdOf(type), null, new NightlyReportNotAvailable())).ToList()));
        }

        return result.OrderBy(d => d.LocalDate).ToList();
    }

    /// <summary>
    /// Splits the lookback days (yesterday back) into those whose daily bundles were all
    /// transmitted and those with a bundle missing, failed or untransmitted, one workflow a day.
    /// </summary>
    private async Task<DailyBundleTransmissionReport> CreateReportAsync(IEnumerable<DailyBundleTransmissions> dailyBundleTransmissions, int lookbackDays, CancellationToken ct)
    {
        var today = DateOnly.FromDateTime(DateTime.Today);
        var byDay = dailyBundleTransmissions.GroupBy(d => DateOnly.FromDateTime(d.LocalDate.Date)).ToDictionary(g => g.Key, g => g.ToList());
        var successful = new List<DailyBundleTransmissions>();
        var missingDays = new Dictionary<DateOnly, MissingDayWorkflowInfo>();
        string workflowJson = null;

        for (var day = today.AddDays(-lookbackDays); day < today; day = day.AddDays(1))
        {
            var entries = byDay.GetValueOrDefault(day) ?? [];
            var missing = DailyBundleTypes.Where(type => !entries.SelectMany(e => e.BundleDetails).Any(detail =>
                detail.BundleType == type && detail.NonTransmissionReason is null &&
                detail.TransmissionStatus?.State is TransmissionState.Completed or TransmissionState.Queued or TransmissionState.Waiting)).ToList();

            if (missing.Count == 0)
            {
                successful.AddRange(entries);
                continue;
            }

            foreach (var detail in entries.SelectMany(e => e.BundleDetails.Select(d => (e.BundleId, Detail: d))).Where(e => missing.Contains(e.Detail.BundleType)))
            {
                _log?.Warning(new FailedTransmissionBundleDetails(detail.Detail.TransmissionStatus?.Id, detail.BundleId, detail.Detail.BundleType, null).ToString());
            }

            workflowJson ??= await CreateRetrieveWorkflowJsonAsync(ct).ConfigureAwait(false);
            missingDays[day] = new MissingDayWorkflowInfo(WithLookbackFrom(workflowJson, day), missing);
        }

        return new DailyBundleTransmissionReport(successful, missingDays);
    }

    /// <summary>
    /// A workflow that retrieves one day of the collection and analysis datatypes scheduled for
    /// the midnight transmission; the day is filled in per missing day.
    /// </summary>
    private async Task<string> CreateRetrieveWorkflowJsonAsync(CancellationToken ct)
    {
        var telemetry = new JsonObject();
        foreach (var (section, actionType, names) in new[]
        {
            ("Instrumentation", ActionType.TransmitCollections, (Func<DatatypeId, string>)DatatypeMetadataVault.Collection.GetName),
            ("Analytics", ActionType.TransmitAnalyses, DatatypeMetadataVault.Analysis.GetName),
        })
        {
            var (elements, _) = await _actionListRetriever.RetrieveAsync(actionType, ActionTime.Midnight, ct).ConfigureAwait(false);
            var datatypes = new JsonObject();
            foreach (var datatypeId in elements.Select(e => e.DatatypeId).Distinct())
            {
                datatypes[names(datatypeId)] = new JsonObject { ["Retrieve"] = new JsonObject { ["LookbackSpan"] = OneDay } };
            }

            if (datatypes.Count > 0)
            {
                telemetry[section] = new JsonObject { ["WorkflowDuration"] = OneDay, ["Datatypes"] = datatypes };
            }
        }

        return new JsonObject { ["Workflow"] = new JsonObject { ["Telemetry"] = telemetry } }.ToJsonString();
    }

    private static string WithLookbackFrom(string workflowJson, DateOnly day)
    {
        var workflow = JsonNode.Parse(workflowJson)!;
        var from = new DateTimeOffset(day.ToDateTime(TimeOnly.MinValue, DateTimeKind.Local)).ToString("O");
        foreach (var section in workflow["Workflow"]!["Telemetry"]!.AsObject())
        {
            foreach (var datatype in section.Value!["Datatypes"]!.AsObject())
            {
                datatype.Value!["Retrieve"]!["LookbackFrom"] = from;
            }
        }

        return workflow.ToJsonString();
    }

    private static int SchemaIdOf(BundleType type) => (int)(type is BundleType.Standard
        ? TransmissionExecutor.SchemaId.DTMStandardBundleId
        : TransmissionExecutor.SchemaId.AlertsId);

    public void Dispose()
    {
        _tokenSource.Cancel();
        _tokenSource.Dispose();
    }
}
