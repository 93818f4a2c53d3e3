using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A context named by the id derived from its server and tenant; two contexts with the same id
    /// are equal.
    /// </summary>
    public class DeviceManagerContext : IDeviceManagerContext, IEquatable<DeviceManagerContext>
    {
        private readonly Guid _id;

        public DeviceManagerContext(Guid id)
        {
            _id = id;
        }

        public bool Equals(DeviceManagerContext other)
        {
            return other is not null && _id.Equals(other._id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceManagerContext);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _id.ToString("B");
        }
    }
}
