using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for WwanDeviceChangeAlertParameters
/// </summary>
public partial record struct WwanDeviceChangeAlertParameters : IAlertParameters;
