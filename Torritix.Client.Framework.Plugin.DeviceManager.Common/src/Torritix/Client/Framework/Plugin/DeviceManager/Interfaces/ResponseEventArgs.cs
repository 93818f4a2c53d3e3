using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    public class ResponseEventArgs : EventArgs
    {
        public IRegistrationResponse Response { get; set; }
    }
}
