using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// The jacks of an audio device (IKsJackDescription).
    /// </summary>
    [ComImport, Guid("4509F757-2D46-4637-8E62-CE7DB944F57B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IKsJackDescription
    {
        [PreserveSig] int GetJackCount(out uint count);

        [PreserveSig] int GetJackDescription(uint index, out KsJackDescription description);
    }
}
