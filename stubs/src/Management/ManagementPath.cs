// Stand-in for System.Management.ManagementPath, the path of a WMI namespace, class or object on the
// Windows host, which this machine lacks (see WmiRepository.cs): "[\\server\]namespace[:class]", or a
// class name alone in the default namespace root\cimv2.
namespace System.Management
{
    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path ?? string.Empty;
            var colon = Path.IndexOf(':');
            if (colon >= 0)
            {
                NamespacePath = WmiRepository.NormalizeNamespace(Path[..colon]);
                ClassName = Path[(colon + 1)..];
            }
            else if (Path.Contains('\\') || Path.Contains('/'))
            {
                NamespacePath = WmiRepository.NormalizeNamespace(Path);
            }
            else
            {
                NamespacePath = WmiRepository.DefaultNamespace;
                ClassName = Path.Length == 0 ? null : Path;
            }
        }

        internal ManagementPath(string nameSpace, string className)
        {
            NamespacePath = nameSpace;
            ClassName = className;
            Path = className == null ? nameSpace : nameSpace + ":" + className;
        }

        public string Path { get; }

        public string NamespacePath { get; }

        public string ClassName { get; }

        public override string ToString() => Path;
    }
}
