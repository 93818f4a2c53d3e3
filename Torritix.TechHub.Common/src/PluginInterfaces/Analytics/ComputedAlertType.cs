namespace Torritix.TechHub.Common.PluginInterfaces.Analytics;

/// <summary>
/// Enumeration for computed alert processing period type.
/// </summary>
public enum ComputedAlertType
{
    /// <summary>
    /// Not a computed alert.
    /// </summary>
    NotApplicable,

    /// <summary>
    /// Client specifies a time period.
    /// </summary>
    CustomPeriod,

    /// <summary>
    /// Client opts for all alerts to be processed at the end of the day.
    /// </summary>
    Daily,

    /// <summary>
    /// Client opts for all alerts to be processed at the end of every week.
    /// </summary>
    Weekly,

    /// <summary>
    /// Client opts for all alerts to be processed at the end of every month.
    /// </summary>
    Monthly,
}
