using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for ThermalTripAlertParameters
/// </summary>
public partial record struct ThermalTripAlertParameters : IAlertParameters;
