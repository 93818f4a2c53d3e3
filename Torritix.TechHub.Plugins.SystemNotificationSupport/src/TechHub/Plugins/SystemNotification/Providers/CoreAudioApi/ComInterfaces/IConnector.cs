using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// A connector of a device topology (IConnector); the slots before GetConnectedTo are declared so
    /// that it stands in its place.
    /// </summary>
    [ComImport, Guid("9c2c4058-23f5-41de-877a-df3af236a09e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IConnector
    {
        [PreserveSig] int GetType(out int type);

        [PreserveSig] int GetDataFlow(out int flow);

        [PreserveSig] int ConnectTo(IConnector connectTo);

        [PreserveSig] int Disconnect();

        [PreserveSig] int IsConnected([MarshalAs(UnmanagedType.Bool)] out bool connected);

        [PreserveSig] int GetConnectedTo(out IConnector connectedTo);
    }
}
