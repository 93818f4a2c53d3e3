namespace Torritix.TechHub.Common.PluginInterfaces.Analytics;

/// <summary>
/// Enumeration for Alert Parameter type.
/// </summary>
public enum AlertParameterType
{
    /// <summary>
    /// The parameter is the default computation parameter.
    /// </summary>
    DefaultParameters,

    /// <summary>
    /// The parameter is a custom computation parameter.
    /// </summary>
    CustomParameters,
}
