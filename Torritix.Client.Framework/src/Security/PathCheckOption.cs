namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// The checks that a <see cref="FileLock"/> makes on the path of the file it locks.
    /// </summary>
    public enum PathCheckOption
    {
        /// <summary>
        /// The path is taken as it is given.
        /// </summary>
        NoPathCheck = 0,

        None = NoPathCheck,

        /// <summary>
        /// The path must name an existing file.
        /// </summary>
        FileOnly,

        /// <summary>
        /// The path must name an existing file, with no link or junction along it.
        /// </summary>
        AllChecks,

        Default = AllChecks,
    }
}
