// Stand-in for System.Management.ManagementObjectSearcher, which runs a WQL query in a WMI namespace of
// the Windows host, which this machine lacks (see WmiRepository.cs and WqlQuery.cs): Get connects the
// scope (an unknown namespace fails there) and the query runs when its result is enumerated.
namespace System.Management
{
    public class EnumerationOptions
    {
        public bool EnsureLocatable { get; set; }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString)
            : this(WmiRepository.DefaultNamespace, queryString)
        {
        }

        public ManagementObjectSearcher(string scope, string queryString)
            : this(new ManagementScope(scope), new ObjectQuery(queryString))
        {
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            Scope = scope;
            Query = query;
        }

        private ManagementScope Scope { get; }

        private ObjectQuery Query { get; }

        public EnumerationOptions Options { get; set; } = new();

        public ManagementObjectCollection Get()
        {
            if (!Scope.IsConnected)
            {
                Scope.Connect();
            }

            var nameSpace = Scope.Path.NamespacePath;
            var text = Query.QueryString;
            return new ManagementObjectCollection(() => WmiRepository.Select(nameSpace, WqlQuery.Parse(text), ManagementStatus.InvalidClass));
        }

        public void Dispose()
        {
        }
    }
}
