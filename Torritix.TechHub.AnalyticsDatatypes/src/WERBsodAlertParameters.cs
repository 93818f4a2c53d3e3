using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes;

/// <summary>
/// Parameter for WERBsodAlertParameters
/// </summary>
public partial record struct WERBsodAlertParameters : IAlertParameters;
