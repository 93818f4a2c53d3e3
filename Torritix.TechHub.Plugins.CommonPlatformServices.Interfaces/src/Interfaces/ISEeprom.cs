/*
 * Reports the SEeprom reserved-block size and page size, and reads one page by a ushort index as a
 * BitArray.
 */
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface ISEeprom
    {
        ushort GetSEepromReservedBlockSize();
        ushort GetSEepromPageSize();
        BitArray ReadSEepromPage(ushort page);
    }
}
