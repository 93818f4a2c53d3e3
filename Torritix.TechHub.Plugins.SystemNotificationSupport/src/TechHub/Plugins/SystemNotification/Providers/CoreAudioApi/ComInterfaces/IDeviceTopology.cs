using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// The topology of an audio device, whose connectors lead to the device's jacks (IDeviceTopology);
    /// only the members before GetConnector's slot and it are declared.
    /// </summary>
    [ComImport, Guid("2A07407E-6497-4A18-9787-32F79BD0D98F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDeviceTopology
    {
        [PreserveSig] int GetConnectorCount(out uint count);

        [PreserveSig] int GetConnector(uint index, out IConnector connector);
    }
}
