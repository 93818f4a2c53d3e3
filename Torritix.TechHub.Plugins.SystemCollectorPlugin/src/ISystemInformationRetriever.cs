/*
 * Implemented by SystemInformationRetriever, which returns null when collection throws.
 */
namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// ISystemInformationRetriever.
    /// </summary>
    public interface ISystemInformationRetriever
    {
        SystemInformationEx GetSystemInformation();
    }
}
