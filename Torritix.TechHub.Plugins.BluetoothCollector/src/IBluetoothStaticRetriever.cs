/*
 * Interface for anything that collects static Bluetooth data as a list.
 */
namespace Torritix.TechHub.Plugins;

public interface IBluetoothStaticRetriever
{
    List<BluetoothStaticDataEx> GetAllBluetoothStaticData();
}
