namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents the location of a model.
/// </summary>
public enum ModelLocation
{
    /// <summary>
    /// The model is local to the device.
    /// </summary>
    Local = 1,
}
