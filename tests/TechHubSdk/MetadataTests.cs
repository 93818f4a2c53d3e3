using Newtonsoft.Json;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// 142 (Torritix.TechHub.Metadata): the dependency rules by which alerts and analyses name the datatypes they read.
/// </summary>
public class MetadataTests
{
    [Fact]
    public void CollectionDependencyAllowsPeriodicHistoryOnlyOfAPeriodicDatatype()
    {
        // AudioJackConnectivity is collected periodically, AudioJackConnectivityChangeEvent on events.
        new CollectionDependencyRule<AudioJackConnectivity>(RetrievalOptions.HistoricalPeriodic, 10).ValidateDependency();
        Assert.Throws<InvalidOperationException>(() =>
            new CollectionDependencyRule<AudioJackConnectivityChangeEvent>(RetrievalOptions.HistoricalPeriodic, 10).ValidateDependency());
        new CollectionDependencyRule<AudioJackConnectivityChangeEvent>(RetrievalOptions.Subscribe, 1).ValidateDependency();
        Assert.Throws<InvalidOperationException>(() =>
            new CollectionDependencyRule<AudioJackConnectivityChangeEvent>((RetrievalOptions)99, 1).ValidateDependency());

        var general = new CollectionDependencyRule<AudioJackConnectivity>(RetrievalOptions.LastNSamples, DependencyAge.FromMinutes(5), 4)
            .AsNonGeneric();
        Assert.Equal(typeof(AudioJackConnectivity), general.DatatypeType);
        Assert.Equal(4, general.SamplesRequested);
        Assert.Equal(TimeSpan.FromMinutes(5), (TimeSpan)general.MaxAge);
        // The sample count means only what the retrieval option says.
        Assert.Throws<InvalidOperationException>(() => general.DaysRequested);
        Assert.Throws<InvalidOperationException>(() => general.MinimumRequiredSamples);
    }

    [Fact]
    public void AnAnalysisRuleKeepsItsDayCountWhenMadeNonGeneric()
    {
        var rule = new AnalysisDependencyRule<SmiDurationAnalysis>(AnalysisType.Daily, RetrievalOptions.LastSampleLastNDays, 14);
        Assert.Equal(14, rule.AsNonGeneric().DaysRequested);
    }

    [Fact]
    public void ARuleCanBeWrittenToTheLog()
    {
        var rule = new CollectionDependencyRule<AudioJackConnectivity>(RetrievalOptions.Current, 1);
        Assert.Contains("RetrievalOptions = Current", rule.ToString());
    }

    [Fact]
    public void DependencyAgeAutoHasNoTimeSpanAndNoAgeIsNegative()
    {
        Assert.Throws<InvalidCastException>(() => (TimeSpan)DependencyAge.Auto);
        var unaged = new CollectionDependencyRule<AudioJackConnectivity>(RetrievalOptions.Current, 1);
        Assert.Throws<InvalidCastException>(() => (TimeSpan)unaged.MaxAge);

        Assert.NotEqual(DependencyAge.Zero, DependencyAge.Auto);
        Assert.Equal(DependencyAge.Zero, DependencyAge.FromSeconds(0));
        Assert.Equal(TimeSpan.FromHours(2), (TimeSpan)DependencyAge.FromHours(2));
        Assert.Throws<ArgumentException>(() => DependencyAge.FromDays(-1));

        Assert.Equal(DependencyAge.Auto, JsonConvert.DeserializeObject<DependencyAge>(JsonConvert.SerializeObject(DependencyAge.Auto)));
        Assert.Equal(DependencyAge.MaxValue, JsonConvert.DeserializeObject<DependencyAge>(JsonConvert.SerializeObject(DependencyAge.MaxValue)));
    }
}
