using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for ThermalHealthStatusAlert
/// </summary>
public partial record struct ThermalHealthStatusAlertParameters : IAlertParameters;
