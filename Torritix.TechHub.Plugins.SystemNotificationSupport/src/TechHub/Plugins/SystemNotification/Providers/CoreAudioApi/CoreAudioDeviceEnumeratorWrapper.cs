using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi
{
    /// <summary>
    /// Calls an IMMDeviceEnumerator; a failing HRESULT becomes an exception, except for the
    /// (de)registration, which tells it by its result.
    /// </summary>
    internal class CoreAudioDeviceEnumeratorWrapper : ICoreAudioDeviceEnumeratorWrapper
    {
        private readonly IMMDeviceEnumerator _enumerator;

        public CoreAudioDeviceEnumeratorWrapper(IMMDeviceEnumerator? enumerator)
        {
            _enumerator = enumerator ?? throw new ArgumentNullException(nameof(enumerator));
        }

        public bool RegisterEndpointNotificationCallback(IMMNotificationClient client)
        {
            return _enumerator.RegisterEndpointNotificationCallback(client) == 0;
        }

        public bool UnregisterEndpointNotificationCallback(IMMNotificationClient client)
        {
            return _enumerator.UnregisterEndpointNotificationCallback(client) == 0;
        }

        public IMMDevice GetDevice(string deviceId)
        {
            Marshal.ThrowExceptionForHR(_enumerator.GetDevice(deviceId, out IMMDevice device));
            return device;
        }

        public List<IMMDevice> GetDevices(EDataFlow flow, DeviceState stateMask)
        {
            Marshal.ThrowExceptionForHR(_enumerator.EnumAudioEndpoints(flow, stateMask, out IMMDeviceCollection collection));
            try
            {
                Marshal.ThrowExceptionForHR(collection.GetCount(out uint count));
                var devices = new List<IMMDevice>((int)count);
                for (uint i = 0; i < count; i++)
                {
                    Marshal.ThrowExceptionForHR(collection.Item(i, out IMMDevice device));
                    devices.Add(device);
                }
                return devices;
            }
            finally
            {
                Marshal.ReleaseComObject(collection);
            }
        }
    }
}
