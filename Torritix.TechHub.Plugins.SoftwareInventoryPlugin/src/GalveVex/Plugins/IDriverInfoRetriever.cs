/*
 * Contract for gathering every driver record as a list of DriverInfoEx.
 */
namespace Torritix.GalveVex.Plugins;

public interface IDriverInfoRetriever
{
    List<DriverInfoEx> GetAllDriverInfo();
}
