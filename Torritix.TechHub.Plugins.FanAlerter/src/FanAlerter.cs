using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

/// <summary>
///     Entry point into the plugin that handles the analytics.
/// </summary>
/// <remarks>
///     The attributes on this class are STRICTLY INFORMATIONAL. It's the combination of method name and method arguments
///     that
///     is used to define to the plugin system the unique signature of the method being invoked. This means that if aspects
///     like XML comments are changed/updated it is NOT necessary to send a new manifest (however, it is recommended to do so
///     with every new build and on every new release though).
/// </remarks>
/// <param name="agent">The plugin agent.</param>
[DtpPlugin("{7c57341a-b007-425d-b3a6-2ddcdaa79d38}", "Fan Alerter", "Fan Alerter")]
public class FanAlerter(IAgent agent) : BaseAlerterPlugin(LogId)
{
    #region Metadata

    /// <summary>
    /// Must match the GUID passed to the DtpPlugin attribute on the class.
    /// </summary>
    private const string Id = "{7c57341a-b007-425d-b3a6-2ddcdaa79d38}";
    private const string Name = "Fan Alerter";
    /// <summary>
    /// Passed to the base class and used to tag this plugin's log entries.
    /// </summary>
    private const string LogId = "Fan_Alrt";

    private const string Description = "Fan Alerter";

    #endregion

    /// <summary>
    ///     Evaluate the Desktop Fan Failure Alert
    /// </summary>
    /// <param name="itemId">Id of the device generating the alert.</param>
    /// <param name="parameters">The parameters to be used when evaluating if alert conditions are present.</param>
    /// <param name="dependencies">
    ///     Datatypes from which the alerting plugin can read data from when evaluating if alert
    ///     conditions are present.
    /// </param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>The alert(s) generated as a result of analyzing the provided datatypes.</returns>
    /// <exception cref="InsufficientAnalyticsDependenciesException"></exception>
    [AlertMethod]
    private List<AlertDatatypeItem<DesktopFanFailureAlert>> EvaluateDesktopFanFailureAlert(ItemId itemId,
        DesktopFanFailureAlertParameters parameters,
        DesktopFanFailureAlertDependencies dependencies, CancellationToken ct)
    {
        // A missing analysis is reported as an error instead of returning no alerts, so absent
        // data is never mistaken for healthy fans.
        if (dependencies.FanAnalysis is null)
        {
            throw new InsufficientAnalyticsDependenciesException("Invalid FanAnalysis data");
        }

        // Only fans reporting zero RPM for exactly 100 percent of the analysis are alerted. A fan
        // at 99.9 percent zero speed raises nothing, and samples without RPM data are skipped
        // rather than treated as failures. An empty analysis yields an empty list.
        return dependencies
            .FanAnalysis
            .Where(f => f.Data.DesktopFanRpm is not null && f.Data.DesktopFanRpm.Rpm0Percentage == 100f)
            .Select(f => new AlertDatatypeItem<DesktopFanFailureAlert>(new DesktopFanFailureAlert
            {
                Name = f.Data.Name,
                Type = f.Data.Type
            }, f.ItemId, DateTimeOffset.UtcNow)).ToList();
    }

    #region Alert Dependencies

    /// <summary>
    /// The property name FanAnalysis must stay as it is, because the check above reads it and null
    /// there means the dependency was not supplied.
    /// </summary>
    [AlertDependencies]
    private record DesktopFanFailureAlertDependencies(IEnumerable<AnalysisSample<FanAnalysis>> FanAnalysis);

    #endregion
}
