namespace Torritix.Client.Framework.Common
{
    public static class VersionExtensions
    {
        /// <summary>
        /// Less than zero where the version is older than the other, zero where they match under the option,
        /// more than zero where it is newer.
        /// </summary>
        public static int CompareVersion(this Version version, Version other, VersionComparionOption option)
        {
            ArgumentNullException.ThrowIfNull(version);
            ArgumentNullException.ThrowIfNull(other);
            return option == VersionComparionOption.CompatibleWithMinorVersionSupport
                ? new Version(version.Major, version.Minor).CompareTo(new Version(other.Major, other.Minor))
                : version.CompareTo(other);
        }
    }
}
