using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi
{
    /// <summary>
    /// Reads an audio endpoint: its id, state, friendly name, form factor and the connector types of
    /// the jacks it leads to. Dispose releases the property store it opened; the device stays the
    /// caller's.
    /// </summary>
    internal class CoreAudioDeviceWrapper : IDisposable
    {
        private const uint STGM_READ = 0;
        private const uint CLSCTX_INPROC_SERVER = 0x1;
        private static Guid IID_IDeviceTopology = new("2A07407E-6497-4A18-9787-32F79BD0D98F");
        private static Guid IID_IKsJackDescription = new("4509F757-2D46-4637-8E62-CE7DB944F57B");

        private readonly IMMDevice _device;
        private IPropertyStore? _properties;

        public CoreAudioDeviceWrapper(IMMDevice device)
        {
            _device = device;
        }

        public string GetId()
        {
            Marshal.ThrowExceptionForHR(_device.GetId(out string id));
            return id;
        }

        public DeviceState GetState()
        {
            Marshal.ThrowExceptionForHR(_device.GetState(out DeviceState state));
            return state;
        }

        public string GetFriendlyName()
        {
            return ReadProperty(PropertyKey.DeviceFriendlyName, v => v.AsString()) ?? string.Empty;
        }

        public EndpointFormFactor GetFormFactor()
        {
            uint? value = ReadProperty(PropertyKey.AudioEndpointFormFactor, v => v.AsUInt());
            return value is null ? EndpointFormFactor.UnknownFormFactor : (EndpointFormFactor)value.Value;
        }

        /// <summary>
        /// Follows each connector of the endpoint's topology to the part it is connected to, and
        /// reads the jacks of that part; a part without jack descriptions adds none.
        /// </summary>
        public List<EPcxConnectionType> GetConnectionTypes()
        {
            var types = new List<EPcxConnectionType>();
            Marshal.ThrowExceptionForHR(_device.Activate(ref IID_IDeviceTopology, CLSCTX_INPROC_SERVER, IntPtr.Zero, out object topologyObject));
            var topology = (IDeviceTopology)topologyObject;
            try
            {
                Marshal.ThrowExceptionForHR(topology.GetConnectorCount(out uint count));
                for (uint i = 0; i < count; i++)
                {
                    if (topology.GetConnector(i, out IConnector connector) != 0)
                    {
                        continue;
                    }
                    try
                    {
                        if (connector.GetConnectedTo(out IConnector connectedTo) != 0)
                        {
                            continue;
                        }
                        try
                        {
                            if (connectedTo is not IPart part
                                || part.Activate(CLSCTX_INPROC_SERVER, ref IID_IKsJackDescription, out object jacksObject) != 0)
                            {
                                continue;
                            }
                            var jacks = (IKsJackDescription)jacksObject;
                            try
                            {
                                Marshal.ThrowExceptionForHR(jacks.GetJackCount(out uint jackCount));
                                for (uint j = 0; j < jackCount; j++)
                                {
                                    Marshal.ThrowExceptionForHR(jacks.GetJackDescription(j, out KsJackDescription description));
                                    types.Add(description.ConnectionType);
                                }
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(jacks);
                            }
                        }
                        finally
                        {
                            Marshal.ReleaseComObject(connectedTo);
                        }
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(connector);
                    }
                }
            }
            finally
            {
                Marshal.ReleaseComObject(topology);
            }
            return types;
        }

        private T? ReadProperty<T>(PropertyKey key, Func<PropVariant, T?> read)
        {
            if (_properties is null)
            {
                Marshal.ThrowExceptionForHR(_device.OpenPropertyStore(STGM_READ, out IPropertyStore properties));
                _properties = properties;
            }
            Marshal.ThrowExceptionForHR(_properties.GetValue(ref key, out PropVariant value));
            try
            {
                return read(value);
            }
            finally
            {
                value.Clear();
            }
        }

        public void Dispose()
        {
            if (_properties is not null)
            {
                Marshal.ReleaseComObject(_properties);
                _properties = null;
            }
        }
    }
}
