using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces
{
    /// <summary>
    /// One jack of an audio device (KSJACK_DESCRIPTION).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct KsJackDescription
    {
        public uint ChannelMapping;
        public uint Color;
        public EPcxConnectionType ConnectionType;
        public int GeoLocation;
        public int GenLocation;
        public int PortConnection;
        public int IsConnected;
    }
}
