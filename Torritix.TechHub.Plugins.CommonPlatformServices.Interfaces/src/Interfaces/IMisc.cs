/*
 * Groups miscellaneous platform actions: disabling and restoring hardware SMIs, setting a one-time
 * boot device, querying devices by an int type, and running status and revision checks.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IMisc
    {
        void DisableHardwareSMIs();

        void RestoreHardwareSMIs();

        bool SetOneTimeBootDevice(BootDevice bootDevice);

        int GetDeviceIdAndVendorId(int deviceType, bool deviceId = false);

        int GetDeviceStatus(int deviceType);

        List<InstalledItemStatus> InstalledItemStatusCheck();

        ushort? RevisionCheck();
    }
}
