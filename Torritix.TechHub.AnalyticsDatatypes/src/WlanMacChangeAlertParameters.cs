using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for WlanMacChangeAlertParameters
/// </summary>
public partial record struct WlanMacChangeAlertParameters : IAlertParameters;
