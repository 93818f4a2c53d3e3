/*
 * Implemented by WindowsUpdateConfigRetriever, which returns null if collection throws.
 */
namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// IWindowsUpdateRetriever.
    /// </summary>
    public interface IWindowsUpdateRetriever
    {
        WindowsUpdateInfoEx GetAllWindowsUpdateInfo();
    }
}
