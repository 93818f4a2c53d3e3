/*
 * Contract for gathering update records, returned as a list of UpdateInfoEx.
 */
namespace Torritix.TechHub.Plugins;

public interface IUpdateInfoRetriever
{
    List<UpdateInfoEx> GetAllUpdateInfo();
}
