namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents an output from a model.
/// </summary>
public interface IOutput
{
    /// <summary>
    /// Converts the output to a dictionary.
    /// </summary>
    /// <returns>The dictionary representation of the output.</returns>
    Dictionary<string, object> ToDictionary();
}
