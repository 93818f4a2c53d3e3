// Stand-in for the interop types of the Windows Update agent's COM type library, which this machine
// lacks: the automatic updates object and its results, with only the members that the project calls.
// Its COM class is created by its CLSID, which fails here as on any machine without it.
namespace WUApiLib
{
    public interface AutomaticUpdates
    {
        IAutomaticUpdatesResults Results { get; }
    }

    public interface IAutomaticUpdatesResults
    {
        /// <summary>The time of the last successful search for updates, as the agent gives it.</summary>
        object LastSearchSuccessDate { get; }
    }
}
