namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents an input to a model.
/// </summary>
public interface IInput
{
    /// <summary>
    /// Converts the input to a dictionary.
    /// </summary>
    /// <returns>The dictionary representation of the input.</returns>
    Dictionary<string, object> ToDictionary();
}
