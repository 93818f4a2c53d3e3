/*
 * Interface for anything that collects dynamic Bluetooth data as a list.
 */
namespace Torritix.TechHub.Plugins;

public interface IBluetoothDynamicRetriever
{
    List<BluetoothDynamicDataEx> GetAllBluetoothDynamicData();
}
