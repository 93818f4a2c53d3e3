// Stand-in for System.Management.ManagementScope and its ConnectionOptions, a connection to a WMI
// namespace of the Windows host, which this machine lacks (see WmiRepository.cs). Connecting to a
// namespace that the stand-in's file does not hold fails with InvalidNamespace, as in WMI.
namespace System.Management
{
    public enum AuthenticationLevel
    {
        PacketPrivacy = 6,
    }

    public enum ImpersonationLevel
    {
        Impersonate = 3,
    }

    public class ConnectionOptions
    {
        public AuthenticationLevel Authentication { get; set; }

        public ImpersonationLevel Impersonation { get; set; }

        public TimeSpan Timeout { get; set; } = TimeSpan.MaxValue;
    }

    public class ManagementScope
    {
        public ManagementScope(string path)
            : this(path, null)
        {
        }

        public ManagementScope(string path, ConnectionOptions options)
        {
            Path = new ManagementPath(WmiRepository.NormalizeNamespace(path), null);
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; }

        public ConnectionOptions Options { get; set; }

        internal bool IsConnected { get; private set; }

        public void Connect()
        {
            WmiRepository.GetNamespace(Path.NamespacePath);
            IsConnected = true;
        }
    }
}
