namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// Provides manufacturer identification for devices.
/// </summary>
public enum Manufacturer
{
    /// <summary>
    /// Torritix Inc.
    /// </summary>
    Torritix = 1,

    /// <summary>
    /// Alienware (a Torritix brand for gaming devices).
    /// </summary>
    Alienware,

    /// <summary>
    /// Generic
    /// </summary>
    NonTorritix
}
