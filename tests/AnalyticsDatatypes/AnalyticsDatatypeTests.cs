using Google.Protobuf;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.Tests.AnalyticsDatatypes;

/// <summary>
/// The analysis and alert datatypes that analyzers and alerters write and the transmitter sends.
/// </summary>
public class AnalyticsDatatypeTests
{
    /// <summary>
    /// The same walk as the collection datatypes' (tests/Datatypes), over this assembly's hand-written messages.
    /// </summary>
    [Fact]
    public void EveryAnalyticsMessageRoundTripsThroughItsBinaryAndJsonForm() =>
        new Torritix.Tests.Datatypes.MessageRoundTripTests().EveryMessageOfTheAssemblyRoundTripsThroughItsBinaryAndJsonForm(typeof(BatteryAnalysis));

    /// <summary>
    /// An analyzer or alerter is scheduled from its datatype's metadata: the metadata builds (which checks the
    /// dependency rules), its id is its own among every datatype the transmitter knows, and each dependency names
    /// a datatype whose own metadata builds, with the sample or day count its retrieval option is read by.
    /// </summary>
    [Fact]
    public void EveryAnalysisAndAlertHasMetadataWithItsOwnIdAndDependenciesTheSchedulerCanRead()
    {
        var failures = new List<string>();
        var ids = new Dictionary<string, Type>();
        var types = typeof(BatteryAnalysis).Assembly.GetExportedTypes()
            .Where(t => t.IsAssignableTo(typeof(IMetadataProvider<AnalysisDatatypeMetadata>)) || t.IsAssignableTo(typeof(IMetadataProvider<AlertDatatypeMetadata>)))
            .ToList();
        Assert.Contains(typeof(CpuAnalysis), types);
        Assert.Contains(typeof(HighSmiDurationAlert), types);
        Assert.Contains(typeof(BrightnessAnalysis), types);

        // The collection datatypes' ids: an analysis or alert must not take one of them.
        foreach (var type in new[] { typeof(Torritix.TechHub.Datatypes.SleepStudyData), typeof(Torritix.TechHub.TransmissionDatatypes.FileUpload) }
                     .SelectMany(t => t.Assembly.GetExportedTypes()).Where(t => t.IsAssignableTo(typeof(IMetadataProvider<CollectionDatatypeMetadata>))))
        {
            ids[((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(type)!).Metadata.DatatypeId.ToString()] = type;
        }

        foreach (var type in types)
        {
            try
            {
                var datatype = Activator.CreateInstance(type)!;
                var metadata = ((IMetadataProvider<IDatatypeMetadata>)datatype).Metadata;
                if (ids.TryGetValue(metadata.DatatypeId.ToString(), out var other))
                {
                    failures.Add($"{type} and {other} share the id {metadata.DatatypeId}");
                }

                ids[metadata.DatatypeId.ToString()] = type;
                if (Type.GetType(metadata.TypeName) != type || metadata.Name != type.Name || datatype is not IMessage)
                {
                    failures.Add($"{type}: its metadata names {metadata.Name} ({metadata.TypeName})");
                }

                if (metadata is AlertDatatypeMetadata alert
                    && (alert.AlertParametersType == null || (alert.DefaultAlertParameters != null && alert.DefaultAlertParameters.GetType() != alert.AlertParametersType)))
                {
                    failures.Add($"{type}: default parameters {alert.DefaultAlertParameters?.GetType()} for parameters {alert.AlertParametersType}");
                }

                foreach (var rule in ((IDependencyRules)metadata).DependencyRules)
                {
                    var dependency = ((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(rule.DatatypeType)!).Metadata;
                    var expected = rule.AsNonGeneric() is AnalysisDependencyRule ? typeof(AnalysisDatatypeMetadata) : typeof(CollectionDatatypeMetadata);
                    if (!dependency.GetType().IsAssignableTo(expected) || dependency.DatatypeId == metadata.DatatypeId)
                    {
                        failures.Add($"{type}: depends on {rule.DatatypeType} ({dependency.GetType().Name})");
                    }

                    // The count that the rule's retrieval option is read by: at least one sample or day for the
                    // "last N" options, none at all for the others.
                    var (count, least) = rule.RetrievalOptions switch
                    {
                        RetrievalOptions.LastNSamples => (rule.SamplesRequested, 1),
                        RetrievalOptions.LastNDays or RetrievalOptions.LastSampleLastNDays => (rule.DaysRequested, 1),
                        RetrievalOptions.HistoricalPeriodic or RetrievalOptions.HistoricalNonPeriodic or RetrievalOptions.Current => (rule.MinimumRequiredSamples, 0),
                        _ => (0, 0),
                    };
                    if (count < least)
                    {
                        failures.Add($"{type}: {rule.RetrievalOptions} of {rule.DatatypeType.Name} with count {count}");
                    }
                }
            }
            catch (Exception ex)
            {
                failures.Add($"{type}: {ex.GetBaseException().Message}");
            }
        }

        Assert.Empty(failures);
    }
}
