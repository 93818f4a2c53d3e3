// Stand-in for the interop types of the Windows firewall's COM type library, which this machine lacks:
// the manager, its local policy and the current profile, with only the members that the project calls.
// Their COM class is created by its ProgID, which fails here as on any machine without it.
namespace NetFwTypeLib
{
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwProfile
    {
        bool FirewallEnabled { get; }
    }
}
