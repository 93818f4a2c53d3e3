namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// Global system properties.
/// </summary>
public enum GlobalProperty
{
    /// <summary>
    /// Power state.
    /// </summary>
    PowerState = 1,

    /// <summary>
    /// Form factor.
    /// </summary>
    FormFactor = 2,

    /// <summary>
    /// Manufacturer.
    /// </summary>
    Manufacturer = 3,

    /// <summary>
    /// Service tag.
    /// </summary>
    ServiceTag = 4,

    /// <summary>
    /// MSB ACPI enabled.
    /// </summary>
    MsbAcpiEnabled = 5,
}
