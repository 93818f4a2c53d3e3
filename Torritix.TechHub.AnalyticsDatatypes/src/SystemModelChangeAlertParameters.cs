using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for SystemModelChangeAlertParameters
/// </summary>
public partial record struct SystemModelChangeAlertParameters : IAlertParameters;
