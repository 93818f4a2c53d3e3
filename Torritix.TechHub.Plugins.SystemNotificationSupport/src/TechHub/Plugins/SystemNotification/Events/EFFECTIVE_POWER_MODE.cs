namespace Torritix.TechHub.Plugins.SystemNotification.Events;

/// <summary>
/// Numeric values are fixed explicitly, so a stored or compared integer keeps its meaning; do not
/// renumber existing members, add new ones with new values.
/// </summary>
public enum EFFECTIVE_POWER_MODE
{
    EffectivePowerModeBatterySaver = 0,    // Battery Saver mode
    EffectivePowerModeBetterBattery = 1,   // Better Battery mode
    EffectivePowerModeBalanced = 2,        // Balanced mode
    EffectivePowerModeHighPerformance = 3, // Best Performance mode
    EffectivePowerModeMaxPerformance = 4,  // Maximum Performance mode
    EffectivePowerModeGameMode = 5,        // Game mode
    EffectivePowerModeMixedReality = 6,    // Mixed reality mode
}
