// Stand-in for System.Management.ManagementBaseObject, a WMI object (an instance, an event, method
// parameters or an embedded object) of the Windows host, which this machine lacks (see WmiRepository.cs).
namespace System.Management
{
    public class ManagementBaseObject : IDisposable
    {
        internal ManagementBaseObject(string nameSpace, string className)
        {
            ClassPath = new ManagementPath(nameSpace, className);
        }

        public ManagementPath ClassPath { get; }

        public virtual PropertyDataCollection Properties { get; } = new();

        /// <summary>
        /// Reading a property that the object lacks fails with NotFound. Setting one adds it: method
        /// parameters take the names that the method's caller gives.
        /// </summary>
        public object this[string propertyName]
        {
            get => Properties[propertyName].Value;
            set
            {
                if (Properties.Find(propertyName) is { } property)
                {
                    property.Value = value;
                }
                else
                {
                    Properties.Add(new PropertyData(propertyName, value));
                }
            }
        }

        public object GetPropertyValue(string propertyName) => this[propertyName];

        public void SetPropertyValue(string propertyName, object propertyValue) => this[propertyName] = propertyValue;

        /// <summary>
        /// Keeps the properties that a query selects (all for null).
        /// </summary>
        internal void KeepOnly(IReadOnlyList<string> names)
        {
            if (names != null)
            {
                Properties.RemoveAll(p => !names.Contains(p.Name, StringComparer.OrdinalIgnoreCase));
            }
        }

        public void Dispose()
        {
        }
    }
}
