namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// Form factor of the system.
/// </summary>
public enum FormFactor
{
    /// <summary>
    /// Unknown.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Laptop.
    /// </summary>
    Laptop = 1,

    /// <summary>
    /// Desktop.
    /// </summary>
    Desktop = 2,

    /// <summary>
    /// All-in-one.
    /// </summary>
    AllInOne = 3,

    /// <summary>
    /// Convertible.
    /// </summary>
    Convertible = 4,

    /// <summary>
    /// Modular, landscape.
    /// </summary>
    ModularLandscape = 5,

    /// <summary>
    /// No valid form factor.
    /// </summary>
    Invalid = -1,
}
