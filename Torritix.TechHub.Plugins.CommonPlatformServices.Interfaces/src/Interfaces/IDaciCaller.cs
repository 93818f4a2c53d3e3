/*
 * Declares DACI calls over WMI. Initialize returns a WmiDescriptor that each later call takes.
 * BuildBuffer packs a DaCallStandardInterface, optionally over an initial buffer, and
 * ExecDACommand receives the buffer by ref, so it may replace the array.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using System.Management;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IDaciCaller
    {
        ManagementObjectSearcher GetObjectSearcher(string className);
        WmiDescriptor Initialize();
        bool ExecDACommand(WmiDescriptor descriptor, ref byte[] buffer);
        byte[] BuildBuffer(WmiDescriptor wmi, DaCallStandardInterface standardInterface, bool isReturnBufferRequired);
        byte[] BuildBuffer(WmiDescriptor wmi, DaCallStandardInterface standardInterface, byte[] initialBuffer, bool isReturnBufferRequired);
    }
}
