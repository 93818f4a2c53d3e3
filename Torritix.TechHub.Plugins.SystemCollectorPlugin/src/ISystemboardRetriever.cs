/*
 * Declares one method that returns all system board data as a SystemboardDataEx.
 */
namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// ISystemboardRetriever.
    /// </summary>
    public interface ISystemboardRetriever
    {
        SystemboardDataEx GetAllSystemboardData();
    }
}
