/*
 * Contract for gathering Windows service records as an enumerable of WindowsServiceInfoEx.
 */
namespace Torritix.TechHub.Plugins;

public interface IWindowsServiceRetriever
{
    IEnumerable<WindowsServiceInfoEx> GetAllWindowsServiceInfo();
}
