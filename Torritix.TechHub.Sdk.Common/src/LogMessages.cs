namespace Torritix.TechHub.Sdk.Common;

/// <summary>Predefined strings log messages to provide consistency and to make it easier to build new Product messages.</summary>
public static class LogMessages
{
    /// <summary>Gets the "Initializing {0}..." string.</summary>
    public static string InitializationStartedFormat { get; } = "Initializing {0}...";
    /// <summary>Gets the "{0} initialization complete" string.</summary>
    public static string InitializationCompleteFormat { get; } = "{0} initialization complete";
    /// <summary>Gets the "{0} failed to initialize" string.</summary>
    public static string InitializationFailedFormat { get; } = "{0} failed to initialize";
    /// <summary>Gets the Product message prefix: "$@".</summary>
    public static string ProductPrefix { get; } = "$@";
    /// <summary>Gets the SDK message prefix: "$@S".</summary>
    public static string SdkPrefix { get; } = ProductPrefix + "S";
}
