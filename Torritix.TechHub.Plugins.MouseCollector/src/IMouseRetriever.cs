namespace Torritix.TechHub.Plugins;

/// <summary>
/// Interface for an instance of IMouseRetriever
/// </summary>
public interface IMouseRetriever
{
    /// <summary>
    /// Get all MouseData found on the system.
    /// </summary>
    /// <returns>List of MouseDataEx found on the computer; null if none is found.</returns>
    List<MouseDataEx> GetAllMouseData();
}
