/*
 * Contract for gathering installed application records as a list of InstalledApplicationInfoEx.
 */
namespace Torritix.GalveVex.Plugins;

public interface IInstalledApplicationInfoRetriever
{
    List<InstalledApplicationInfoEx> GetAllInstalledApplicationInfo();
}
