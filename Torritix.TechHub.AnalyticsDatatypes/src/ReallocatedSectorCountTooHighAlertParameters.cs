using Torritix.TechHub.Metadata.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for ReallocatedSectorCountTooHighAlert
/// </summary>
/// <param name="ReallocatedSectorCountTooHighThreshold">The Reallocated Sector Count is too high Threshold to trigger the alert</param>
/// <param name="ReallocatedSectorCountCeiling">The Reallocated Sector Count Ceiling to alert</param>
[SuppressMessage("Minor Code Smell", "S1294:The \"switch\" statement should end with a \"default\" clause", Justification = "It is as default in the class CustomTelemetryDataType")]
[SuppressMessage("Major Code Smell", "S1133:Deprecated code should be removed", Justification = "It is need for the sake of source generator 'CustomTelemetryOptions'")]
public partial record struct ReallocatedSectorCountTooHighAlertParameters(ulong ReallocatedSectorCountTooHighThreshold, ulong ReallocatedSectorCountCeiling) : IAlertParameters;
