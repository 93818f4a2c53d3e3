using Torritix.DTM.Workflow;
using Torritix.DTM.Workflow.Helpers;
using Torritix.DTM.Workflow.Normalizing;
using Torritix.DTM.Workflow.Parsing;
using Torritix.DTM.Workflow.Polymorfic;
using Torritix.DTM.Workflow.TimeRangeComputing;
using Torritix.DTM.Workflow.Validation;
using Torritix.TechHub.Common;
using Torritix.Tests.TechHubSdk;
using Kind = Torritix.DTM.Workflow.Models.TelemetryLookbackRelativeInheritableKind;

namespace Torritix.Tests.Workflow;

/// <summary>
/// The workflow model of 184: a workflow JSON is parsed, validated and normalized into the DTM workflow (144), whose
/// actions then compute their time ranges through 184's time range computers.
/// </summary>
public class WorkflowNormalizerTests
{
    // Not UTC: the normalizer refuses a UTC timestamp unless the machine's zone is UTC.
    private static readonly DateTimeOffset Timestamp = new(2026, 12, 13, 12, 0, 0, TimeSpan.FromHours(1));

    private static Torritix.DTM.Workflow.Workflow Normalize(string json)
    {
        var log = PluginInitializationTests.SilentLog.Create();
        var vault = new DatatypeMetadataVaultWrapper();
        var normalizer = new WorkflowNormalizer(log, new TimeZoneProvider(), vault, new WorkflowSectionValidator(vault),
            TimeRangeComputers.GetInstrumentationActionsTimeRangeComputers(log),
            TimeRangeComputers.GetAnalyticsActionsTimeRangeComputers(log));
        return normalizer.Normalize(new WorkflowParser(log).Parse(json), Timestamp);
    }

    [Fact]
    public void ParsedWorkflowIsNormalizedAndComputesItsTimeRanges()
    {
        var workflow = Normalize("""
            { "Workflow": { "Telemetry": {
                "Header": { "Name": "battery check" },
                "Instrumentation": {
                  "WorkflowDuration": "01:00:00",
                  "Datatypes": { "BatteryStaticData": {
                    "Collect": { "Duration": "00:30:00" },
                    "Retrieve": { "LookbackRelative": "-1.00:00:00", "RetrievalOption": "LastSample" } } } } } } }
            """);

        workflow.ComputeTimeRanges();

        Assert.Equal("battery check", workflow.Telemetry.Header.Name);
        var actions = Assert.Single(workflow.Telemetry.Instrumentation.Datatypes).Value;
        Assert.Equal("BatteryStaticData", actions.DatatypeMetadata.Name);
        Assert.Equal(TimeSpan.FromMinutes(30), workflow.Telemetry.InstrumentationDuration);

        Assert.Equal(TelemetryDatatypeActionMode.OnDemand, actions.Collect.ActionMode);
        Assert.Equal((Timestamp, Timestamp.AddMinutes(30)), (actions.Collect.TimeRange.Start, actions.Collect.TimeRange.End));

        // The lookback has no span: it runs up to the timestamp.
        Assert.Equal(TelemetryInstrumentationRetrievalOption.LastSample, actions.Retrieve.RetrievalOption);
        Assert.Equal(TelemetryDatatypeActionMode.Retrieve, actions.Retrieve.ActionMode);
        Assert.Equal((Timestamp.AddDays(-1), Timestamp), (actions.Retrieve.TimeRange.Start, actions.Retrieve.TimeRange.End));
    }

    [Fact]
    public void AnalyticsActionKeepsItsOwnDurationOverTheWorkflowDuration()
    {
        var workflow = Normalize("""
            { "Workflow": { "Telemetry": { "Analytics": {
                "WorkflowDuration": "01:00:00",
                "Datatypes": { "CpuAnalysis": { "Analyze": { "Duration": "00:30:00" }, "Compute": { "Duration": "00:20:00" } } } } } } }
            """);

        var actions = Assert.Single(workflow.Telemetry.Analytics.Datatypes).Value;
        Assert.Equal(TimeSpan.FromMinutes(30), actions.Analyze.Duration);
        Assert.Equal(TimeSpan.FromMinutes(20), actions.Compute.Duration);
    }

    [Theory]
    // An unknown datatype name.
    [InlineData("""{ "Workflow": { "Telemetry": { "Instrumentation": { "Datatypes": { "NoSuchDatatype": { "Collect": { "Duration": "00:30:00" } } } } } } }""")]
    // A lookback that points into the future.
    [InlineData("""{ "Workflow": { "Telemetry": { "Instrumentation": { "Datatypes": { "BatteryStaticData": { "Retrieve": { "LookbackRelative": "01:00:00" } } } } } } }""")]
    // No datatype at all.
    [InlineData("""{ "Workflow": { "Telemetry": { "Instrumentation": { "WorkflowDuration": "01:00:00" } } } }""")]
    public void InvalidWorkflowIsRefused(string json)
    {
        Assert.Throws<WorkflowValidationException>(() => Normalize(json));
    }

    [Fact]
    public void MappedOptionAndEqualPlainValueAreOneHashKey()
    {
        var option = new PolymorphicValue<Kind, TimeSpan?>(Kind.Midnight);
        option.RegisterEnumValue(Kind.Midnight, TimeSpan.FromHours(1));
        var plain = new PolymorphicValue<Kind, TimeSpan?>(TimeSpan.FromHours(1));

        Assert.Single(new HashSet<object> { option, plain });
    }

    [Fact]
    public void UnreadableJsonIsAParsingError()
    {
        var parser = new WorkflowParser(PluginInitializationTests.SilentLog.Create());
        Assert.Throws<WorkflowParsingException>(() => parser.Parse("{ \"Workflow\": "));
    }
}
