// Stand-in for System.Management.PropertyData and PropertyDataCollection, the properties of a WMI
// object of the Windows host, which this machine lacks (see WmiRepository.cs). Names compare ignoring
// case, and a property that the object lacks gives ManagementException NotFound, as in WMI.
using System.Collections;

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; set; }
    }

    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        private readonly List<PropertyData> _properties = new();

        public int Count => _properties.Count;

        public virtual PropertyData this[string propertyName] =>
            Find(propertyName) ?? throw new ManagementException(ManagementStatus.NotFound, "Not found ");

        internal PropertyData Find(string propertyName) =>
            _properties.Find(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));

        internal void Add(PropertyData property) => _properties.Add(property);

        internal void RemoveAll(Predicate<PropertyData> match) => _properties.RemoveAll(match);

        public IEnumerator<PropertyData> GetEnumerator() => _properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
