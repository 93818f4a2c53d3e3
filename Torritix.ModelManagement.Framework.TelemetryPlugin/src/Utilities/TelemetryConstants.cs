namespace Torritix.ModelManagement.Framework.TelemetryPlugin.Utilities;

/// <summary>
/// Constants used by the Telemetry Plugin.
/// </summary>
internal class TelemetryConstants
{
    // Constants used by the Telemetry Plugin
    internal const string PluginName = "TelemetryPlugin";
    /// <summary>
    /// Identity values in this block are matched by whatever consumes the plugin, so changing them
    /// makes the plugin appear as a different one.
    /// </summary>
    internal const string PluginId = "{A945E323-7417-4AFF-8E13-E70651294FD7}";
    internal const string PluginVersion = "1.0.0.0";
    internal const string PluginDescription = "Telemetry Plugin for Torritix Model Management Framework.";
    internal const string LogId = "Telemetry";

    // Constants Used by the Instrumentation client SDK
    internal const string InstrumentationClientSdkId = "{8b6c68f2-2ea7-4081-9747-6f58b486cd52}";
    /// <summary>
    /// Paired with ComponentName to form the SoftwareId the telemetry side expects.
    /// </summary>
    internal const string AntaresClientAppId = "{0f810edf-78d1-4df1-acb5-27437c8e41f1}"; // UUID for ComponentId in SoftwareId
    internal const string ComponentName = "Antares"; // Required for SoftwareId
    /// <summary>
    /// This constant is not what EventInfo.TelemetryVersion emits; that property takes the assembly
    /// version instead.
    /// </summary>
    internal const string TelemetryVersion = "1.1"; // Matches what Telemetry wants in the JSON
    internal const string SettingsEventType = "Settings"; // Telemetry Event type for settings data
    internal const string ModelInferenceEventType = "Model Inference"; // Telemetry Event type for Model Inference data
    /// <summary>
    /// The event type has a space while HeartBeatEvent does not; keep each spelling as it stands,
    /// since they are separate strings.
    /// </summary>
    internal const string HeartBeatEventType = "Heart Beat"; // Telemetry Event type for Heartbeat
    internal const string HeartBeatEvent = "HeartBeat"; // Telemetry Event for Heartbeat
    internal const string SettingsEventId = "{AE2D4B63-53B9-4804-947F-508E90F2C2E0}"; // Settings Event ID
    internal const string ModelInferenceEventId = "{E498776C-4C8B-4AC2-B118-122E0F0992D8}"; // Model Inference Event ID
    internal const string HeartBeatEventId = "{5C0CE490-579A-45BC-8498-423DC009498D}"; // Heartbeat Event ID

    // Constants for Uninstalled software tracking
    internal const string RegistryUninstallWatchPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"; // This is the path to watch for ChangeSet notifications
    /// <summary>
    /// On a 64-bit machine this is the native view; 32-bit installers write under the WOW6432Node
    /// path, so both must be read to see every installed entry.
    /// </summary>
    internal const string RegistryUninstallPath32 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"; // This is the native registry path where uninstall info is stored.
    internal const string RegistryUninstallPath64 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"; // This is the WOW6432Node registry path where uninstall info is stored.

    // Telemetry log message constants
    internal const string SuccessfulEventEmissionFormat = "Successful emission of the \"{0}\" Custom Software Telemetry Event";
    /// <summary>
    /// Argument 2 must be a DateTime or other formattable date, since the yyyy-MM-dd specifier is
    /// applied to it.
    /// </summary>
    internal const string FoundInstalledModelFormat = "Found installed model: {0} v{1} installed on {2:yyyy-MM-dd}";
    internal const string RetrievedServiceTagFormat = "Retrieved ServiceTag: {0}";
    internal const string SdkInitializedMessage = "Instrumentation Client SDK was successfully initialized.";
    internal const string SdkAlreadyRegisteredFormat = "Instrumentation Client SDK already registered with ID {0}. Continuing...";
    internal const string SdkInitializationFailedMessage = "Failed to initialize the Instrumentation Client SDK. The Telemetry plugin will not be available.";
    internal const string SdkResolveFailedMessage = "Failed to resolve InstrumentationClientSdk plugin";
    internal const string SdkNotAvailableMessage = "SDK plugin not available";
    internal const string ServiceTagEmptyMessage = "ServiceTag is null or empty";

    //Registry key for storing FirstServiceStartTime
    internal const  string FirstServiceRegisterPath = @"SOFTWARE\Torritix\Torritix.ModelManagement.Framework.Subagent";
    /// <summary>
    /// The value under this name is a QWord holding DateTime.ToBinary output, not a string.
    /// </summary>
    internal const string FirstServiceStartUTCTime = "FirstServiceStartUTCTime";
    
    // Constants for OOBE Stats registry key
    internal const string OobeStatsKeyPath = @"Software\Microsoft\Windows\CurrentVersion\OOBE\Stats";
    internal const string EndTimeStampValueName = "EndTimeStamp";
}
