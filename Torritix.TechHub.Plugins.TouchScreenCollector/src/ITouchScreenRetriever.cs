/*
 * Contract for fetching every detected touchscreen together with its item identifier and
 * timestamp.
 */
namespace Torritix.GalveVex.Plugins
{
    public interface ITouchScreenRetriever
    {
        List<TouchScreenInfoEx> GetAllTouchScreenData();
    }
}
