/*
 * Represents one DIMM's SPD by Handle: its total size, the bounds of its customer-use area, and
 * GetData, which reads a count from a base.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ISpd
    {
        int Handle { get; }

        byte[] GetData(int baseBlocks, int count);
        int GetSize();
        int GetCustomerUseAreaBase();
        int GetCustomerUseAreaSize();
    }
}
