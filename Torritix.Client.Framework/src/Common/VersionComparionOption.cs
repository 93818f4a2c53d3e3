namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// How two versions are compared.
    /// </summary>
    public enum VersionComparionOption
    {
        /// <summary>
        /// Every part counts.
        /// </summary>
        Exact,

        /// <summary>
        /// Only the major and minor versions count: builds and revisions of one minor version are compatible.
        /// </summary>
        CompatibleWithMinorVersionSupport,
    }
}
