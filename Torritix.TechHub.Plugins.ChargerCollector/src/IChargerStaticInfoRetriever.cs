/*
 * The contract the collector uses to get one static charger snapshot.
 */
namespace Torritix.TechHub.Plugins
{
    public interface IChargerStaticInfoRetriever
    {
        ChargerStaticInfoEx GetChargerStaticInfo();
    }
}
