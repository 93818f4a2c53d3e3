using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for ReliabilityAlertParameters
/// </summary>
public partial record struct ReliabilityAlertParameters : IAlertParameters;
