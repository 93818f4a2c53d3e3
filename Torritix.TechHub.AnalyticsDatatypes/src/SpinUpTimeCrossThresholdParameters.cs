using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for SpinUpTimeCrossThresholdParameters
/// </summary>
public partial record struct SpinUpTimeCrossThresholdParameters : IAlertParameters;
