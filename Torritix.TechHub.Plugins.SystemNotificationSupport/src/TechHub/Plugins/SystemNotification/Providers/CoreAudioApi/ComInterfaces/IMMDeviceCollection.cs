using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// A set of audio endpoints (Core Audio IMMDeviceCollection).
    /// </summary>
    [ComImport, Guid("0BD7A1BE-7A1A-44DB-8397-CC5392387B5E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMMDeviceCollection
    {
        [PreserveSig] int GetCount(out uint count);

        [PreserveSig] int Item(uint index, out IMMDevice device);
    }
}
