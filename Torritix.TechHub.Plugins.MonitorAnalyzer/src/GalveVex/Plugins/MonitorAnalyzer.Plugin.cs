/*
 * Registers MonitorAnalyzer as a plugin through the attribute, whose id, name and description
 * match the constants below. It passes LogId to the base analyzer and declares the record that
 * carries built-in display samples into the brightness analysis method.
 */
using System.Collections.Generic;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;

namespace Torritix.GalveVex.Plugins;

[DtpPlugin("{b480409f-b858-4397-87bc-75e4fd04042d}", "Monitor Analyzer Plugin", "Analyze the data related to Monitor")]
public partial class MonitorAnalyzer : BaseAnalyzerPlugin
{
    /* Every constant parameter needs this */
    private const string Id = "{b480409f-b858-4397-87bc-75e4fd04042d}";
    private const string Name = "Monitor Analyzer Plugin";
    /// <summary>
    /// Short tag handed to the base class constructor, which tags this plugin's log output.
    /// </summary>
    private const string LogId = "MonAnlz";
    private const string Description = "Analyze the data related to Monitor";

    public MonitorAnalyzer(IAgent agent) : base(LogId)
    {
    }

    /// <summary>
    /// Defines dependencies for Brightness analysis method
    /// </summary>
    [AnalysisDependencies]
    private record BrightnessAnalyzerDependencies
        (IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<BuiltInDisplayInfo>> BuiltInDisplayInfo);
}
