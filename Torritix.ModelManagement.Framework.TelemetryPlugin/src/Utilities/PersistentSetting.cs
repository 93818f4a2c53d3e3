using Torritix.ModelManagement.Framework.Utilities;

namespace Torritix.ModelManagement.Framework.TelemetryPlugin.Utilities;

/// <summary>
/// Helper class to create and use our persistent settings (saved in the settings file).
/// </summary>
public sealed class PersistentSetting : Config<PersistentSetting>
{
    /// <summary>
    /// Both flags default to false when the settings file holds no value, so a fresh install reads
    /// as "not sent" and "not scheduled".
    /// </summary>
    public static ConfigValue<bool> IsFirstHeartbeatSent
    {
        get => Get<bool>(false, nameof(IsFirstHeartbeatSent));
        set => Set<bool>(value, nameof(IsFirstHeartbeatSent));
    }

    public static ConfigValue<bool> IsHeartbeatScheduled
    {
        get => Get<bool>(false, nameof(IsHeartbeatScheduled));
        set => Set<bool>(value, nameof(IsHeartbeatScheduled));
    }
}
