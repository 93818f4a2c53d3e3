using System.Collections.Generic;
using Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi
{
    /// <summary>
    /// The calls of the audio device enumerator that the audio jack provider makes, with the COM
    /// results turned into values.
    /// </summary>
    internal interface ICoreAudioDeviceEnumeratorWrapper
    {
        bool RegisterEndpointNotificationCallback(IMMNotificationClient client);

        bool UnregisterEndpointNotificationCallback(IMMNotificationClient client);

        /// <summary>
        /// The device of the given id; the caller releases it.
        /// </summary>
        IMMDevice GetDevice(string deviceId);

        /// <summary>
        /// The devices of the flow whose state is in the mask; the caller releases them.
        /// </summary>
        List<IMMDevice> GetDevices(EDataFlow flow, DeviceState stateMask);
    }
}
