using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.Tests.TechHubCommon;

/// <summary>
/// 031: the base analyzer and alerter, which hand the samples of a datatype's dependencies, typed, to the plugin's
/// analysis or alert method.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AnalyticsTests
{
    private static readonly ItemId Item = new("item-1");
    private static readonly DateTimeOffset Now = DateTimeOffset.Now;

    [Fact]
    public void AnalyzerGetsItsDependencySamplesTypedAndRefusesABadInterval()
    {
        using var process = new ProcessAgent();
        IAnalyzer analyzer = new ThermalAnalyzer();
        var analysis = Assert.Single(analyzer.GetDatatypeMetadata()).DatatypeId;
        Assert.Equal(new ThermalAnalysis().Metadata.DatatypeId, analysis);
        var thermals = new Dictionary<Type, IEnumerable<SampleData>>
        {
            [typeof(ThermalInfo)] = [Sample(new ThermalInfo { TemperatureInCelsius = 61 }), Sample(new ThermalInfo { TemperatureInCelsius = 74 })],
        };

        var result = Assert.Single(analyzer.RunAnalysis(analysis, Item, Now.AddHours(-1), Now, thermals, CancellationToken.None));
        Assert.Equal(74f, ThermalAnalysis.Parser.ParseFrom(result.SerializedBlob).TemperatureInCelsius.Maximum);

        Assert.Throws<InvalidIntervalException>(() => analyzer.RunAnalysis(analysis, Item, Now, Now.AddHours(-1), thermals, CancellationToken.None));
        Assert.Throws<DtpException>(() => analyzer.RunAnalysis(analysis, Item, Now.AddHours(-1), Now, [], CancellationToken.None));
        Assert.Throws<DtpException>(() => analyzer.RunAnalysis(DatatypeId.New(), Item, Now.AddHours(-1), Now, thermals, CancellationToken.None));
    }

    [Fact]
    public void AlerterRunsOncePerDistinctRuleForAllItsClientAppsAndRefusesMissingDependencies()
    {
        using var process = new ProcessAgent();
        var alerter = new ModelAlerter();
        IAlerter asAlerter = alerter;
        var alert = Assert.Single(asAlerter.GetDatatypeMetadata()).DatatypeId;
        var (first, second) = (ClientAppId.New(), ClientAppId.New());
        var systems = new Dictionary<Type, IEnumerable<SampleData>>
        {
            [typeof(SystemInformation)] = [Sample(new SystemInformation { Name = "Model 5440" }), Sample(new SystemInformation { Name = "Model 7440" })],
        };

        var fired = asAlerter.RunAlert(alert, Item,
            new() { [first] = new SystemModelChangeAlertParameters(), [second] = new SystemModelChangeAlertParameters() }, systems, CancellationToken.None);

        Assert.Equal(1, alerter.Runs);
        Assert.Equal(new[] { first, second }.OrderBy(a => a.ToString()), fired.Keys.OrderBy(a => a.ToString()));
        var (_, item) = Assert.Single(fired[second]);
        var change = SystemModelChangeAlert.Parser.ParseFrom(item.SerializedBlob);
        Assert.Equal(("Model 5440", "Model 7440"), (change.PreviousName, change.CurrentName));

        Assert.Throws<DtpException>(() => asAlerter.RunAlert(alert, Item, new() { [first] = new SystemModelChangeAlertParameters() }, [], CancellationToken.None));
        Assert.Equal(1, alerter.Runs);
    }

    private static SampleData Sample<T>(T value)
        where T : class, Google.Protobuf.IMessage<T>, TechHub.Sdk.Metadata.IMetadataProvider<TechHub.Metadata.ICollectionDatatypeMetadata>, new() =>
        new(new CollectionDatatypeItem<T>(value, Item, Now), RetrievalOptions.LastNSamples);

    private sealed class ThermalAnalyzer() : BaseAnalyzer("thermal-analyzer", Guid.NewGuid(), new Version(1, 0))
    {
        [AnalysisDependencies]
        public sealed class Thermals(IEnumerable<CollectionSample<ThermalInfo>> samples)
        {
            public IEnumerable<CollectionSample<ThermalInfo>> Samples { get; } = samples;
        }

        [AnalysisMethod]
        public List<AnalysisDatatypeItem<ThermalAnalysis>> Analyze(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, Thermals thermals, CancellationToken ct) =>
        [
            new(new ThermalAnalysis { TemperatureInCelsius = new() { Maximum = thermals.Samples.Max(s => s.Data.TemperatureInCelsius) } }, itemId, toTime),
        ];
    }

    // A datatype's plugin id and version are set once a process: the test alerter raises SystemModelChangeAlert as the
    // hardware information alerter (195) does, so it takes that plugin's id and version.
    private static readonly Torritix.Client.Framework.Common.Annotations.PluginAttribute HardwareAlerter =
        typeof(Torritix.TechHub.Plugins.HardwareInformationAlerter).GetPluginAttribute();

    private sealed class ModelAlerter() : BaseAlerter("model-alerter", HardwareAlerter.GetId(), HardwareAlerter.GetVersion())
    {
        public int Runs;

        [AlertDependencies]
        public sealed class Systems(IEnumerable<CollectionSample<SystemInformation>> samples)
        {
            public IEnumerable<CollectionSample<SystemInformation>> Samples { get; } = samples;
        }

        [AlertMethod]
        public List<AlertDatatypeItem<SystemModelChangeAlert>> Alert(ItemId itemId, SystemModelChangeAlertParameters rule, Systems systems, CancellationToken ct)
        {
            Runs++;
            var names = systems.Samples.Select(s => s.Data.Name).ToList();
            return names.Distinct().Count() < 2 ? [] : [new(new SystemModelChangeAlert { PreviousName = names[0], CurrentName = names[^1] }, itemId, Now)];
        }
    }
}
