namespace Torritix.Obviria.Update
{
    /// <summary>
    /// What a scan found applicable to this machine.
    /// </summary>
    public class ExtendedApplicableUpdatesData
    {
        public List<TorritixUpdatePackageInfo> PdkUpdates { get; set; } = new List<TorritixUpdatePackageInfo>();
    }
}
