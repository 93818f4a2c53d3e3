namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

// Use with ControlBatteryAnalytics Method
public enum AnalyticsCommand
{
    /// <summary>
    /// Values 0, 1, 2 in declaration order; the order matters if the value is sent as a number.
    /// </summary>
    Disable,
    Enable,
    Reset
}
