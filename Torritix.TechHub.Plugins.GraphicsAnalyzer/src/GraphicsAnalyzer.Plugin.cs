/*
 * Declares the plugin identity of GraphicsAnalyzer: an id, name and description fed to the
 * DtpPlugin attribute, and a log id passed to the BaseAnalyzerPlugin constructor.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

#pragma warning disable IDE0079
#pragma warning disable IDE0130

namespace Torritix.TechHub.Plugins;

/// <summary>
/// This plugin is primarily to analyze graphic data (nVIDIA and AMD)
/// </summary>
[DtpPlugin(
    Id,
    Name,
    Description
)]
public partial class GraphicsAnalyzer : BaseAnalyzerPlugin
{
    /// <summary>
    /// Fixed GUID string that identifies the plugin through the DtpPlugin attribute.
    /// </summary>
    private const string Id = "{0fd48344-260b-4047-b621-c5ba173a9829}";
    private const string Name = "Graphics Analyzer";
    /// <summary>
    /// Hides the base LogId with this plugin's own value, which the constructor hands to the base
    /// class.
    /// </summary>
    private new const string LogId = "GrphAnlz";
    private const string Description = /*@Loc.T*/("Analyze the data related to graphic card");

    public GraphicsAnalyzer(IAgent agent) : base(LogId)
    {
    }
}
