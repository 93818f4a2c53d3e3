namespace Torritix.Obviria.Update
{
    /// <summary>
    /// What a scan found applicable to this machine.
    /// </summary>
    public class ExtendedApplicableUpdatesData
    {
        public List<TorritixUpdatePackageInfo> PdkUpdates { get; set; } = new List<TorritixUpdatePackageInfo>();

        /// <summary>
        /// The packages that are up to date already, one message each.
        /// </summary>
        public List<string> UpToDatePackages { get; set; } = new List<string>();

        public List<string> DiagnosticMessages { get; set; } = new List<string>();

        /// <summary>
        /// The catalogs that could not be read.
        /// </summary>
        public List<string> FailedCatalogs { get; set; } = new List<string>();
    }
}
