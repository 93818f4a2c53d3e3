// Stand-in for System.Management.ManagementObjectCollection, the result of a WMI query on the Windows
// host, which this machine lacks (see WmiRepository.cs). As in WMI, the query runs when the result is
// first enumerated, so a class that the file lacks fails there; the objects are then kept.
using System.Collections;

namespace System.Management
{
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly Func<List<ManagementBaseObject>> _run;
        private List<ManagementBaseObject> _objects;

        internal ManagementObjectCollection(Func<List<ManagementBaseObject>> run)
        {
            _run = run;
        }

        private List<ManagementBaseObject> Objects => _objects ??= _run();

        public int Count => Objects.Count;

        public ManagementObjectEnumerator GetEnumerator() => new(Objects);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementBaseObject> _objects;
            private int _index = -1;

            internal ManagementObjectEnumerator(List<ManagementBaseObject> objects)
            {
                _objects = objects;
            }

            public ManagementBaseObject Current => _objects[_index];

            object IEnumerator.Current => Current;

            public bool MoveNext() => ++_index < _objects.Count;

            public void Reset() => _index = -1;

            public void Dispose()
            {
            }
        }
    }
}
